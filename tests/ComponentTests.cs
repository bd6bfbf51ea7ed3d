// Places the loose components (a character rig, the resource lookups, the physics toy, an animated
// component) on a started game, as a scene would, and runs frames.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests
{
    /// <summary>
    /// Builds a 16x16 PNG in which a pixel is opaque red when its column (i % 16) lies in [x0, x1)
    /// and its row (i / 16) lies in [y0, y1), and transparent otherwise. The parent folder is
    /// created first because paths such as "bird/wing.png" are relative to the test's own
    /// directory. For example, (4, 2, 12, 14) gives a red block 8 pixels wide and 12 pixels tall.
    /// </summary>
    static void Png(string path, int x0, int y0, int x1, int y1)
    {
        var tex = new Texture2D(16, 16);
        tex.SetPixels(Enumerable.Range(0, 256).Select(i => i % 16 >= x0 && i % 16 < x1 && i / 16 >= y0 && i / 16 < y1 ? Color.red : new Color(0, 0, 0, 0)).ToArray());
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        File.WriteAllBytes(path, tex.EncodeToPNG());
    }

    /// <summary>
    /// Maps a local z rotation from [0, 360) onto [-180, 180) so that a negative tilt can be
    /// compared directly; 330 becomes (330 + 540) % 360 - 180 = -30.
    /// </summary>
    static float Angle(Transform t) { return (t.localEulerAngles.z + 540f) % 360f - 180f; }

    [Fact]
    public void RigPartsMeshFromTheirTextureAndMove()
    {
        Play.Start();
        // Play.Start made the fresh temporary directory the current one, so this relative path and
        // the bundle name "bird" below both resolve inside it.
        Png("bird/wing.png", 4, 2, 12, 14);
        Play.Do("add SBBird Bird");
        // Each part gets its own mesh filter and renderer, is wired to the rig field of the same
        // name, and is parented under Bird so the rig can move it.
        foreach (var (field, part) in new[] { ("body", "BirdBody"), ("leftWing", "LeftWing"), ("rightWing", "RightWing") })
            Play.Do("add TexAnlNormal " + part, "add UnityEngine.MeshFilter " + part, "add UnityEngine.MeshRenderer " + part,
                "set " + part + ".myFilter " + part, "set " + part + ".myRenderer " + part, "set Bird." + field + " " + part, "call " + part + ".set_parent Bird");
        var rig = Host.Find("Bird").GetComponent<SBBird>();
        // All three entries point at the same wing.png, so the body, loaded through SetTexes, and
        // the wings, loaded through SetTexesFromAB, can be checked against one known shape.
        var texes = new[] { "body", "leftWing", "rightWing" }.Select(k => new CharaTex { kind = k, file = "wing.png" }).ToArray();
        // The bundle folder needs an info.json before AllInFromAssetBundle reads it; an empty JSON
        // array lists no entries.
        File.WriteAllText("bird/info.json", "[]");
        ResManager.AllInFromAssetBundle(new AssetBundle("bird"));
        rig.StartCoroutine(rig.SetTexes("bird", texes.Take(1).ToArray()));
        rig.StartCoroutine(rig.SetTexesFromAB(new AssetBundle("bird"), "bird", texes.Skip(1).ToArray()));
        // The three-second wait gives both texture coroutines time to finish and lets the damage
        // motion move the wings.
        Play.Do("call Bird.Run", "call Bird.SetMotion damage", "wait 3");

        Vector3[] v = Host.Find("BirdBody").GetComponent<MeshFilter>().sharedMesh.vertices;
        // The expected coordinates equal the red block's 8-pixel width and 12-pixel height divided
        // by 256.
        Assert.Equal(8 / 256f, v[3].x, 4);
        Assert.Equal(12 / 256f, v[3].y, 4);
        // Precision 0 rounds both values to whole degrees, so the wings only need to land near a
        // mirrored +30 and -30.
        Assert.Equal(30f, Angle(Host.Find("LeftWing").transform), 0);
        Assert.Equal(-30f, Angle(Host.Find("RightWing").transform), 0);
    }

    [Fact]
    public void VerticalSlimeStepsEverySegment()
    {
        Play.Start();
        Png("slime.png", 4, 2, 12, 14);
        // The chain Vert under Mid under Top gives the vertical component two ancestors, and Calcs
        // is called directly instead of waiting for a frame.
        Play.Do("add TexAnlSlimeVert Vert", "add UnityEngine.MeshFilter Vert", "add UnityEngine.MeshRenderer Vert",
            "set Vert.myFilter Vert", "set Vert.myRenderer Vert", "set Vert.src slime.png",
            "add UnityEngine.SpriteRenderer Mid", "add UnityEngine.SpriteRenderer Top",
            "call Vert.set_parent Mid", "call Mid.set_parent Top", "call Vert.Calcs");

        Vector3[] v = Host.Find("Vert").GetComponent<MeshFilter>().sharedMesh.vertices;
        // Every second vertex among the first 50 (indices 0, 2, ..., 48) is sampled, and all 25
        // must differ, so no two segments may collapse onto the same position.
        Assert.Equal(25, Enumerable.Range(0, 25).Select(i => v[i * 2]).Distinct().Count());
    }

    [Fact]
    public void LizardReplaysAnAttackButKeepsWalking()
    {
        Play.Start();
        // Attack is started again 1.2 s after the first one, and the body value is read 0.1 s into
        // the replay.
        Play.Do("add SBLizard Liz", "add TexAnlPillerMinus LizBody", "add TexAnlCyr LizNeck", "add TexAnlPiller LizLeg", "add TexAnlPiller LizLeg2",
            "set Liz.body LizBody", "set Liz.neck LizNeck", "set Liz.leg LizLeg", "set Liz.leg2 LizLeg2", "call Liz.Run",
            "call Liz.SetMotion attack", "wait 1.2", "call Liz.SetMotion attack", "wait 0.1");
        Assert.Equal(-15f, Host.Find("LizBody").GetComponent<TexAnlPillerMinus>().lg1);

        // Walk is requested 25 times with no frame in between; the leg must still show the attack
        // pose value of -15.
        for (int i = 0; i < 25; i++) Play.Do("call Liz.SetMotion walk");
        Assert.Equal(-15f, Host.Find("LizLeg").GetComponent<TexAnlPiller>().lg1);
    }

    [Fact]
    public void LookupsTryTheActorThenTheSharedFolderAndReportStatuses()
    {
        Play.Start();
        // The trailing slash is needed because the folder names below are appended to m by plain
        // concatenation.
        string m = Path.Combine(Play.Dir, "master") + "/";
        Directory.CreateDirectory(m + "Gadgets");
        Directory.CreateDirectory(m + "Actors/Hero/Gadgets");
        File.WriteAllText(m + "Gadgets/info.json", "[{\"name\":\"spark\",\"split\":2},{\"name\":\"smoke\",\"split\":3}]");
        // The actor folder sets spark's split to 4, while the shared folder sets it to 2 and is
        // the only one that defines smoke. The lookups therefore expect 4 from the actor folder
        // and 3 from the shared one.
        File.WriteAllText(m + "Actors/Hero/Gadgets/info.json", "[{\"name\":\"spark\",\"split\":4}]");
        Png("pack/body.png", 0, 0, 16, 16);
        File.WriteAllText("pack/info.json", "[{\"name\":\"fire\",\"frame\":6}]");
        // Writes a 10-sample mono clip named tone into the pack folder, so the bundle load below
        // can pick up an audio file.
        Sound2.WriteClip(AudioClip.Create("tone", 10, 1, 44100, false), "pack/tone.wav");

        Play.Do("set ResManager.masterPath " + m, "set ResManager.actorPath Hero", "call ResManager.Clear");
        Assert.Equal(4, ResManager.DemandASpr("spark").split);
        Assert.Equal(3, ResManager.DemandASpr("smoke").split);
        // Assert.Same checks reference equality, so a name found in neither folder must return the
        // same object on both calls.
        Assert.Same(ResManager.DemandASpr("none"), ResManager.DemandASpr("none"));

        string statuses = Play.Output("call ResManager.CheckTex pack/body.png", "call ResManager.CheckTex Actors/Hero/body.png true",
            "call ResManager.AllInFromAssetBundle pack", "call ResManager.CheckTex Actors/Hero/body.png true",
            "call ResManager.CheckAudio pack/body.png", "call ResManager.CheckAudio pack/none.wav",
            "call ResManager.CheckAudio tone.wav", "call ResManager.GetAudio tone.wav",
            "call ResManager.Clear", "call ResManager.CheckTex body.png", "call ResManager.CheckAudio tone.wav");
        // Eleven commands give nine tokens. AllInFromAssetBundle and Clear leave no non-empty
        // line, and GetAudio prints the clip's name. Actors/Hero/body.png reads 0 before the
        // bundle load and 2 after it, and both lookups read 0 after Clear.
        Assert.Equal("1 0 2 1 0 2 tone 0 0", string.Join(" ", statuses.Split('\n', System.StringSplitOptions.RemoveEmptyEntries)));
        // The bundle's fire entry, with frame 6, is still returned after the Clear above.
        Assert.Equal(6, ResManager.DemandASpr("fire").frame);
        Assert.Null(ResManager.GetAudio("pack/body.png"));
    }

    [Fact]
    public void ToyFlingsOnAHitDuringATurnAndKeepsItsPlace()
    {
        Play.Start();
        // Arm is a trigger child of the toy with ii set to 1. Floor is added only after W has been
        // pressed and 0.1 s has passed, so the collision happens while the turn is running.
        Play.Do("add UnityEngine.Camera Cam", "call Cam.set_tag MainCamera",
            "add UnityEngine.Rigidbody2D Toy", "add clocker Toy", "set Toy.myrigid Toy",
            "add UnityEngine.BoxCollider2D Arm", "add trial Arm", "set Arm.mother Toy", "set Arm.ii 1", "call Arm.set_parent Toy",
            "key W", "wait 0.1", "add UnityEngine.BoxCollider2D Floor", "wait 0.5");

        Assert.True(Host.Find("Toy").GetComponent<Rigidbody2D>().velocity.x > 0);
        // The clocker keeps the toy's place in PlayerPrefs under xx and yy, and these are read
        // back here to compare after the restart.
        Vector3 kept = new Vector3(PlayerPrefs.GetFloat("xx"), PlayerPrefs.GetFloat("yy"), 0);
        Assert.True(kept.y < 0);

        // A restart without fresh reuses the directory and its prefs file, so a newly added
        // clocker must move the toy back to the saved position.
        Play.Start(false);
        Play.Do("add clocker Toy");
        Assert.Equal(kept, Host.Find("Toy").transform.position);
    }

    [Fact]
    public void AnimatedCommandMovesTheLegsAndBody()
    {
        Play.Start();
        // Body, vis and rott all point at ZunuBody, so one object receives both the body's height
        // change and its turning.
        Play.Do("add ZunuAnime Zunu", "add UnityEngine.MeshRenderer Zunu", "set Zunu.myRenderer Zunu",
            "add UnityEngine.SpriteRenderer LeftLeg", "add UnityEngine.SpriteRenderer RightLeg", "add UnityEngine.SpriteRenderer ZunuBody",
            "set Zunu.leftLeg LeftLeg", "set Zunu.rightLeg RightLeg", "set Zunu.body ZunuBody", "set Zunu.vis ZunuBody", "set Zunu.rott ZunuBody",
            "call Zunu.Command walk", "wait 0.5");

        // After half a second of walking, the legs are expected mirrored at -45 and +45 degrees,
        // checked to one decimal, and the body raised to 0.27.
        Assert.Equal(-45f, Angle(Host.Find("LeftLeg").transform), 1);
        Assert.Equal(45f, Angle(Host.Find("RightLeg").transform), 1);
        Assert.Equal(0.27f, Host.Find("ZunuBody").transform.localPosition.y, 3);
    }

    [Fact]
    public void CutShortMotionsPutThePartsBack()
    {
        Play.Start();
        // Uwa starts at (0, 1, 0), so the assertion below shows that cutting bigmouth short with
        // talk put the upper part back where it began.
        Play.Do("add UnityEngine.SpriteRenderer Head", "add UnityEngine.SpriteRenderer Master", "call Master.set_parent Head",
            "add UnityEngine.SpriteRenderer Sita", "add UnityEngine.SpriteRenderer Uwa", "call Uwa.set_localPosition 0,1,0",
            "add TRE Tre", "add UnityEngine.MeshRenderer Tre", "set Tre.myRenderer Tre", "set Tre.masterRot Master", "set Tre.sitaago Sita", "set Tre.uwaago Uwa", "wait 0.2",
            "call Tre.set_MotionWork bigmouth", "wait 0.5", "call Tre.set_MotionWork talk", "wait 2");
        Assert.Equal(Vector3.up, Host.Find("Uwa").transform.localPosition);

        // Both leg fields share one object, and superjoy is started a second time 0.1 s after the
        // first, before the first one can finish.
        Play.Do("add ZunuAnime Zunu", "add UnityEngine.MeshRenderer Zunu", "set Zunu.myRenderer Zunu",
            "add UnityEngine.SpriteRenderer ZunuLeg", "add UnityEngine.SpriteRenderer ZunuBody", "add UnityEngine.SpriteRenderer ZunuVis",
            "set Zunu.leftLeg ZunuLeg", "set Zunu.rightLeg ZunuLeg", "set Zunu.body ZunuBody", "set Zunu.vis ZunuVis", "set Zunu.rott ZunuVis",
            "wait 0.1", "call Zunu.Command superjoy", "wait 0.1", "call Zunu.Command superjoy", "wait 1.5");
        Assert.Equal(Vector3.zero, Host.Find("ZunuVis").transform.localPosition);
    }

    [Fact]
    public void BreathTemplateHandsOutShownPuffs()
    {
        Play.Start();
        Play.Do("add Breath Puff");
        // Demand must hand out an object whose own active flag is set, even though only the Breath
        // template was added.
        Assert.True(Breath.Demand().gameObject.activeSelf);
    }
}
