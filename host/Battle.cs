// The battle scene (CrashMain) built in code, and the prefabs that PhotonNetwork.Instantiate names.
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;

public static class Battle
{
    /// <summary>
    /// Gets a Button child of parent named name and binds its click to target's method, which is
    /// named by a string. Returns the button, although every call in this file discards it.
    /// </summary>
    static Button Button(GameObject parent, string name, Object target, string method)
    {
        var b = parent.Child<Button>(name);
        b.onClick.AddPersistentListener(target, method);
        return b;
    }

    /// <summary>
    /// Gets a CardViser child and fills its display slots in one chain. Each slot points at a named
    /// child: TextMesh children for name, cost, atk, speed, life, size and text; SpriteRenderers
    /// for art, base and shine; a plain "NoShine" object for noshine.
    /// </summary>
    static CardViser Viser(GameObject parent, string name)
    {
        var v = parent.Child<CardViser>(name);
        GameObject g = v.gameObject;
        v.Set("myname", g.Child<TextMesh>("CardName")).Set("cost", g.Child<TextMesh>("CardCost")).Set("atk", g.Child<TextMesh>("CardAtk"))
            .Set("speed", g.Child<TextMesh>("CardSpeed")).Set("life", g.Child<TextMesh>("CardLife")).Set("size", g.Child<TextMesh>("CardSize"))
            .Set("explain", g.Child<TextMesh>("CardText")).Set("maingaz", g.Child<SpriteRenderer>("CardArt")).Set("baser", g.Child<SpriteRenderer>("CardBase"))
            .Set("shiner", g.Child<SpriteRenderer>("CardShine")).Set("noshine", g.Child("NoShine"));
        // The card view starts inactive, so both the hand card and the big card stay hidden until
        // they are switched on.
        g.SetActive(false);
        return v;
    }

    /// <summary>
    /// Deactivates g and returns it unchanged, so a hidden object can be created and wired in the
    /// same expression, as in Off(game.Child("Waiting")).
    /// </summary>
    static GameObject Off(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Builds a separate root with a superfilter holding two meshes: "Whole" and a hidden "Shard"
    /// that carries chipwork.
    /// </summary>
    static superfilter Shatter(string name)
    {
        var s = new GameObject(name).AddComponent<superfilter>();
        var whole = s.gameObject.Child<MeshFilter>("Whole");
        var chip = s.gameObject.Child<MeshFilter>("Shard");
        chip.gameObject.AddComponent<chipwork>();
        chip.gameObject.SetActive(false);
        // The same "Whole" MeshFilter is stored twice: as the filter itself under "kore", and as
        // its GameObject under "src".
        return s.Set("chip", chip).Set("kore", whole).Set("src", whole.gameObject);
    }

    /// <summary>
    /// Creates the battle scene's objects in code and links their references. A component must
    /// exist before a later Set or GetComponent can hand it on, so the Resulter is added before
    /// total looks it up, and the TotalManager before lobby stores it.
    /// </summary>
    public static void Build()
    {
        var lobby = new GameObject("Lobby").AddComponent<TotalLobby>();
        var cpu = lobby.gameObject.Child<Text>("CPU");
        cpu.text = "CPU";

        var game = new GameObject("Game");
        // Sets the PhotonView's ViewID to the fixed value 1 in code.
        game.AddComponent<PhotonView>().ViewID = 1;
        var total = game.AddComponent<TotalManager>();
        // The lobby gets the CPU label's GameObject rather than the Text, and the TotalManager as
        // "maingame".
        lobby.Set("cpu", cpu.gameObject).Set("maingame", total);

        GameObject res = game.Child("Result");
        // The eight result texts pair up by player: a name, a new rating, the old rating and the
        // change for each.
        res.AddComponent<Resulter>().Set("p1", res.Child<Text>("Player1")).Set("p2", res.Child<Text>("Player2"))
            .Set("r1a", res.Child<Text>("NewRating1")).Set("r2a", res.Child<Text>("NewRating2")).Set("r1b", res.Child<Text>("Rating1"))
            .Set("r2b", res.Child<Text>("Rating2")).Set("r1c", res.Child<Text>("Change1")).Set("r2c", res.Child<Text>("Change2"));
        // Back on the result panel and Exit on the waiting panel both call ExitCall. Leave calls
        // ExitCall2 and Decide calls Decider.
        Button(res, "Back", total, "ExitCall");
        // The panel is wired first and hidden afterwards. GetComponent still finds the Resulter on
        // the inactive object when total is filled below.
        res.SetActive(false);

        GameObject wait = Off(game.Child("Waiting")), layer = Off(game.Child("GameLayer")), hud = Off(game.Child("Hud"));
        Button(wait, "Exit", total, "ExitCall");
        Button(layer, "Decide", total, "Decider");
        Button(layer, "Leave", total, "ExitCall2");
        var lister = new GameObject("Cards").AddComponent<CardLister>();
        // TotalManager receives every scene reference it uses. It gets two separate shatter roots,
        // and the Hud object doubles as "iroiron" and as the parent of the clock.
        total.Set("resulter", res.GetComponent<Resulter>()).Set("commentlayer", game.Child<InputField>("BattleComment")).Set("clib", lister)
            .Set("preparer", wait).Set("lobby", lobby).Set("phaser", layer.Child<Text>("Phase")).Set("gameLayer", layer)
            .Set("clock", hud.Child<MeshRenderer>("Clock")).Set("s1", Shatter("Shatter1")).Set("s2", Shatter("Shatter2"))
            .Set("iroiron", hud).Set("fieldrend", new GameObject("Field").AddComponent<MeshRenderer>());

        new GameObject("Crashers").AddComponent<CrashManager>();

        // The seven transforms come back in the order of Cards.classes. So g[0] through g[6] feed
        // cms, sts, nis, zns, lys, trs and mos in that order.
        Transform[] g = Cards.Groups(lister.gameObject);
        CardViser hand = Viser(lister.gameObject, "Hand");
        // The hand view's object also carries a CardObjer that points back at the same viser.
        lister.Set("cms", g[0]).Set("sts", g[1]).Set("nis", g[2]).Set("zns", g[3]).Set("lys", g[4]).Set("trs", g[5]).Set("mos", g[6])
            .Set("objer", hand.gameObject.AddComponent<CardObjer>().Set("viser", hand));

        var form = new GameObject("CardForm").AddComponent<CardForm>();
        form.Set("objer", Viser(form.gameObject, "BigCard"));

        var state = new GameObject("State").AddComponent<StateTexts>();
        GameObject s = state.gameObject;
        // Both life TextMesh components are added to objects that Off has already deactivated, so
        // they start hidden. The memory bars, memory texts and deck texts stay visible.
        state.Set("tml", Off(s.Child("MyLife")).AddComponent<TextMesh>()).Set("tel", Off(s.Child("EnemyLife")).AddComponent<TextMesh>())
            .Set("mmm", s.Child<Image>("MyMemoryBar")).Set("emm", s.Child<Image>("EnemyMemoryBar"))
            .Set("tm", s.Child<Text>("MyMemoryBack")).Set("tmj", s.Child<Text>("MyMemory"))
            .Set("to", s.Child<Text>("EnemyMemoryBack")).Set("toj", s.Child<Text>("EnemyMemory"))
            .Set("dmt", s.Child<Text>("MyDeck")).Set("dot", s.Child<Text>("EnemyDeck"));

        var telop = new GameObject("Telop");
        // Both telop texts and both bars start inactive.
        telop.AddComponent<TelopWork>().Set("telopLeft", Off(telop.Child("TelopLeft")).AddComponent<TextMesh>())
            .Set("telopRight", Off(telop.Child("TelopRight")).AddComponent<TextMesh>())
            .Set("asd", Off(telop.Child("Bar1"))).Set("asd2", Off(telop.Child("Bar2")));

        new GameObject("Rez").AddComponent<Rez>();

        var back = new GameObject("Back1").AddComponent<Back1>();
        GameObject chip = back.gameObject.Child("Chip"), chip2 = back.gameObject.Child("Chip2");
        // Chip gets two mesh slots and Chip2 only one. Both chips are then hidden in the Set
        // below, before the BackChip2 is fetched from the inactive object.
        chip.AddComponent<BackChip>().Set("c1", chip.Child<MeshRenderer>("C1")).Set("c2", chip.Child<MeshRenderer>("C2"));
        chip2.AddComponent<BackChip2>().Set("c1", chip2.Child<MeshRenderer>("C1"));
        back.Set("kore", Off(chip)).Set("b2", Off(chip2).GetComponent<BackChip2>());

        // The MainCamera tag makes this camera Camera.main, which Host.Hits passes to each raycast
        // filter.
        var cam = new GameObject("Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.AddComponent<MainCameraWork>();

        var ex = new GameObject("Explain");
        ex.AddComponent<Explainer>().Set("text", ex.AddComponent<Text>());

        var comments = new GameObject("Comments").AddComponent<CommentWork>();
        Text line = comments.gameObject.Child<Text>("ChatLine"), info = comments.gameObject.Child<Text>("InfoLine");
        comments.Set("src", Off(line.gameObject)).Set("srctx", line).Set("infosrc", Off(info.gameObject)).Set("infotx", info);

        // Each effect is a child of "Effects" that gets its renderer or text added and stored in
        // the effect's field. Splash and Damage also get "org" set to true.
        GameObject fx = new GameObject("Effects");
        var bubble = fx.Child<Bubbler>("Bubble");
        bubble.Set("myrend", bubble.gameObject.AddComponent<MeshRenderer>());
        var dust = fx.Child<Duster>("Dust");
        var streak = dust.gameObject.Child<MeshRenderer>("Streak");
        dust.Set("myrenderer", streak).Set("myChild", streak.gameObject);
        var splash = fx.Child<Sibuki>("Splash");
        // The splash drop is hidden before its MeshRenderer is added.
        GameObject drop = Off(splash.gameObject.Child("Drop"));
        drop.AddComponent<MeshRenderer>();
        splash.Set("para", drop).Set("org", true);
        var square = fx.Child<Squariser>("Square");
        square.Set("myrend", square.gameObject.AddComponent<MeshRenderer>());
        var damage = fx.Child<DamagerX>("Damage");
        damage.Set("myText", damage.gameObject.AddComponent<TextMesh>()).Set("org", true);
        var blood = fx.Child<BloodyWork>("Blood");
        blood.Set("myspriter", blood.gameObject.AddComponent<SpriteRenderer>());
        var bound = fx.Child<Bounder>("Bound");
        bound.Set("myrend", bound.gameObject.AddComponent<MeshRenderer>());
        var heal = fx.Child<HealEffect>("Heal");
        // The heal effect's Spark child starts inactive.
        heal.Set("mine", Off(heal.gameObject.Child("Spark")));
        var comic = fx.Child<ComicSpriter>("Comic");
        comic.vscale = Vector3.one;
        comic.Set("myRenderer", comic.gameObject.AddComponent<MeshRenderer>()).Set("comicptns", new Texture2D[6]);
    }

    /// <summary>
    /// Inside Engine.Build, makes four networked templates, each with a PhotonView, and registers
    /// each under the same string as its GameObject name.
    /// </summary>
    public static void RegisterPrefabs()
    {
        Engine.Build(() =>
        {
            var cannon = new GameObject("Cannoner");
            cannon.AddComponent<PhotonView>();
            // PlayerManager's hand base is the Transform of its "Hand" child.
            cannon.AddComponent<PlayerManager>().Set("handbase", cannon.Child("Hand").transform);
            Engine.RegisterPrefab("Cannoner", cannon);

            var crasher = new GameObject("Crasher");
            crasher.AddComponent<PhotonView>();
            // The assault marker and shield start hidden; the info text, image and face renderers
            // stay active.
            crasher.AddComponent<CrasherBase>().Set("myinfo", crasher.Child<TextMesh>("Info")).Set("myrend", crasher.AddComponent<MeshRenderer>())
                .Set("assaultvis", Off(crasher.Child("Assault"))).Set("imager", crasher.Child<SpriteRenderer>("Image"))
                .Set("master", crasher.Child<MeshRenderer>("Face")).Set("shieldObj", Off(crasher.Child("Shield")));
            Engine.RegisterPrefab("Crasher", crasher);

            var method = new GameObject("Method");
            method.AddComponent<PhotonView>();
            method.AddComponent<MethodObj>();
            Engine.RegisterPrefab("Method", method);

            var trap = new GameObject("Trap");
            trap.AddComponent<PhotonView>();
            trap.AddComponent<TrapObje>().Set("vis", trap.Child("Vis")).Set("trapper", trap.Child<MeshRenderer>("Trapper"));
            Engine.RegisterPrefab("Trap", trap);
        });
    }
}
