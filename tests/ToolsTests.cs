// The editor tools and helpers placed and called as the host does: recording, the test tone, card art
// layers, the CardLib sync, NCMB logging and the room property helpers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NCMB;
using Photon.Pun;
using UnityEngine;
using Xunit;

public class ToolsTests
{
    /// <summary>
    /// Builds a clip with samples frames per channel and every sample equal to value, so its level
    /// in a mix can be predicted. SetData needs samples * channels floats.
    /// </summary>
    static AudioClip Clip(int channels, int frequency, int samples, float value)
    {
        AudioClip c = AudioClip.Create("c", samples, channels, frequency, false);
        c.SetData(Enumerable.Repeat(value, samples * channels).ToArray(), 0);
        return c;
    }

    /// <summary>
    /// Checks the 44-byte header of a 16-bit stereo 44100 Hz WAV, with chunk tags at offsets 0, 8,
    /// 12 and 36 and sizes at 4 and 40. It then returns the interleaved samples, left at even
    /// indices and right at odd ones.
    /// </summary>
    static short[] Samples(byte[] wav)
    {
        Assert.Equal("RIFFWAVEfmt data", string.Concat(new[] { 0, 8, 12, 36 }.Select(i => System.Text.Encoding.ASCII.GetString(wav, i, 4))));
        Assert.Equal(wav.Length - 8, BitConverter.ToInt32(wav, 4));
        Assert.Equal(2, BitConverter.ToInt16(wav, 22));
        Assert.Equal(44100, BitConverter.ToInt32(wav, 24));
        Assert.Equal(16, BitConverter.ToInt16(wav, 34));
        Assert.Equal(wav.Length - 44, BitConverter.ToInt32(wav, 40));
        return Enumerable.Range(0, (wav.Length - 44) / 2).Select(i => BitConverter.ToInt16(wav, 44 + i * 2)).ToArray();
    }

    /// <summary>
    /// Returns the records set by the query's callback, so the callback must have run before
    /// FindAsync returns, or the result is null. Limit caps the count at 1000.
    /// </summary>
    static List<NCMBObject> Records(string className)
    {
        List<NCMBObject> found = null;
        new NCMBQuery<NCMBObject>(className) { Limit = 1000 }.FindAsync((r, e) => found = r);
        return found;
    }

    [Fact]
    public void CaptureMixesEffectsAndTheMusicIntoTestWav()
    {
        Play.Start();
        Sound2.WriteClip(Clip(2, 44100, 4410, 0.1f), "music.wav");
        Play.Do("add SimpleCapture Rec", "set Rec.addBGM music.wav", "set Rec.volume 0.5", "call Rec.StartCapture", "wait 1.5");
        Sound2.PlaySE(Clip(1, 22050, 4410, 0.25f));
        Play.Do("wait 0.5");
        AudioClip stereo = AudioClip.Create("s", 4410, 2, 44100, false);
        stereo.SetData(Enumerable.Range(0, 8820).Select(i => i % 2 == 0 ? 0.05f : -0.05f).ToArray(), 0);
        Sound2.PlaySE(stereo);
        Play.Do("wait 1", "call Rec.StopCapture");
        short[] s = Samples(File.ReadAllBytes("test.wav"));
        // The capture waits 1.5 + 0.5 + 1 s, so it holds about 3 s of frames, with a little slack.
        Assert.InRange(s.Length / 2, 3 * 44100, 3.2 * 44100);
        Assert.Equal(0, s[0]);
        // At one second, the music at volume 0.5 gives 0.1 * 0.5 * 32767 ≈ 1638 on the right
        // channel.
        Assert.InRange(s[2 * 44100 + 1], 1630, 1640);
        Assert.InRange(s[2 * 93000], 2900, 3100);
        Assert.InRange(s[2 * 93000 + 1], 200, 300);
        // The mono 22050 Hz effect has 4410 samples, which last 0.2 s, or 8820 frames at 44100 Hz
        // on both channels. At 0.25 it is about 8192, which lifts those samples above 5000.
        Assert.Equal(2 * 2 * 4410, s.Count(v => v > 5000));

        // A capture shorter than a second, with a 48000 Hz effect: 4800 samples give 4410 frames.
        Play.Do("add SimpleCapture Short", "call Short.StartCapture", "wait 0.2");
        Sound2.PlaySE(Clip(1, 48000, 4800, 0.25f));
        Play.Do("wait 0.4", "call Short.StopCapture");
        s = Samples(File.ReadAllBytes("test.wav"));
        Assert.InRange(s.Length / 2, 4410, 44100);
        // Both channels of the effect's 4410 frames are nonzero, and every other sample is zero.
        Assert.Equal(2 * 4410, s.Count(v => v != 0));
    }

    [Fact]
    public void TestToneIsOnTheLeftChannelOnly()
    {
        Play.Start();
        Play.Do("call Sound2.WriteTestTone");
        short[] s = Samples(File.ReadAllBytes("test.wav"));
        // Two seconds of stereo at 44100 Hz give 2 * 2 * 44100 samples.
        Assert.Equal(2 * 2 * 44100, s.Length);
        Assert.All(s.Where((v, i) => i % 2 == 1), v => Assert.Equal(0, v));
        // The left channel carries the tone, with peaks above half of full scale.
        Assert.Contains(s.Where((v, i) => i % 2 == 0), v => v > 16000);
    }

    [Fact]
    public void ComposedLayersGiveThePngPixels()
    {
        Play.Start();
        // low.png is opaque red in both pixels, while high.png is opaque blue and then fully
        // transparent.
        foreach (var (file, a, b) in new[] { ("low.png", new Color32(255, 0, 0, 255), new Color32(255, 0, 0, 255)), ("high.png", new Color32(0, 0, 255, 255), new Color32(0, 0, 0, 0)) })
        {
            var t = new Texture2D(2, 1);
            t.SetPixels(new Color[] { a, b });
            File.WriteAllBytes(file, t.EncodeToPNG());
        }
        // Run writes its output into this folder, so the folder must exist first.
        Directory.CreateDirectory("Assets/CrashRes/CardData");
        Play.Do("add kakoto Art", "set Art.tex1 low.png", "set Art.tex2 high.png", "set Art.outputname art", "call Art.Run");
        Color32[] p = ((Texture2D)Engine.LoadAsset("Assets/CrashRes/CardData/art.png")).GetPixels32();
        // The blue pixel of tex2 covers tex1, and its transparent pixel lets the red of tex1 show,
        // so tex2 is drawn on top.
        Assert.Equal(new[] { new Color32(0, 0, 255, 255), new Color32(255, 0, 0, 255) }, p);
    }

    [Fact]
    public void SyncAddsNewCodesThenUpdatesThem()
    {
        Play.Start();
        // The CardLib class may already hold records, so the test counts them first.
        int seeded = Records("CardLib").Count;
        var lib = new GameObject("Lib");
        // Each object's name becomes its code and its parent's name its class, as the check on the
        // zz1 record shows.
        CrashWorks a = lib.Child("tre").Child<CrashWorks>("zz1"), b = lib.Child("mold").Child<CrashWorks>("zz2");
        a.myname = "One";
        b.myname = "Two";
        NCMBStatics.cardLib = null;
        lib.AddComponent<CardLibSync>();
        Play.Do("wait 1");
        Assert.Equal(seeded + 2, Records("CardLib").Count);
        a.myname = "Uno";
        NCMBStatics.cardLib = null;
        lib.AddComponent<CardLibSync>();
        Play.Do("wait 1");
        List<NCMBObject> r = Records("CardLib");
        // The count stays at seeded + 2, so a code already stored is updated rather than added
        // again.
        Assert.Equal(seeded + 2, r.Count);
        NCMBObject one = r.Single(o => o["code"].ToString() == "zz1");
        // The rarity is never set here, yet the record reads Normal.
        Assert.Equal(("Uno", "tre", "Normal"), (one["name"].ToString(), one["class"].ToString(), one["rarity"].ToString()));
    }

    [Fact]
    public void LoggingSavesALogResult()
    {
        Play.Start();
        Play.Do("call NCMBLogger.Logging [info] r1 hello");
        NCMBObject r = Records("LogResult").Single();
        // The three words of the call become autor, room and comment in that order, and info is
        // set to true.
        Assert.Equal((true, "[info]", "r1", "hello"), ((bool)r["info"], r["autor"].ToString(), r["room"].ToString(), r["comment"].ToString()));
    }

    [Fact]
    public void RoomPropertiesReadTheDefaultForAMissingOrMistypedKey()
    {
        Play.Start();
        // The properties belong to a room, so a room is created before they are set.
        PhotonNetwork.CreateRoom("r1");
        PhotonUtil.SetBool("started", true);
        PhotonUtil.SetInt("turn", 3);
        // "turn" reads back 3, and the missing "none" gives the default 7. "started" holds a bool,
        // so CustomInt returns its default 5, while CustomBool reads true.
        Assert.Equal((3, 7, 5, true), (PhotonUtil.CustomInt("turn"), PhotonUtil.CustomInt("none", 7), PhotonUtil.CustomInt("started", 5), PhotonUtil.CustomBool("started")));
    }
}
