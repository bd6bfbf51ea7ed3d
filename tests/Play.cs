// Starts the game as the host does, on an NCMB store and PlayerPrefs of the test's own, and types
// commands into it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NCMB;
using Photon.Pun;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static string Dir;
    /// <summary>
    /// Holds the value of every writable static field in the game assembly, taken on the first
    /// Start, so that each later Start can put them back.
    /// </summary>
    static Dictionary<FieldInfo, object> first;

    /// <summary>
    /// With fresh false, the previous directory is reused along with its store and prefs files,
    /// which makes the call act like a restart of the same install.
    /// </summary>
    public static void Start(bool fresh = true)
    {
        if (fresh)
        {
            Dir = Path.Combine(Path.GetTempPath(), "cardgame-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
        }
        Directory.SetCurrentDirectory(Dir);
        NCMBSettings.StorePath = Path.Combine(Dir, "ncmb.json");
        Engine.PrefsPath = Path.Combine(Dir, "prefs.json");
        PhotonNetwork.ResetServer();
        // The snapshot is taken only once. Const and readonly fields are skipped because they
        // cannot be set back, and types with open generic parameters are skipped because their
        // static fields cannot be read.
        first ??= typeof(CZMenu).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
        foreach (var (f, v) in first)
            f.SetValue(null, v is IDictionary || v is IList && !(v is Array) ? Activator.CreateInstance(v.GetType()) : v);
        Host.Boot();
    }

    public static void CpuBattle(int wait)
    {
        Start();
        Do("type NameField Ann", "click SignUp", "wait 1", "click BattleCPU", "wait 1", "click CommonDeck(Clone)#1", "wait " + wait);
        // Calls SearchDeck with a predicate that matches any card until it returns null, then
        // empties the hand, leaving the CPU opponent nothing to play.
        while (PlayerManager.player2.SearchDeck(c => true) != null) { }
        PlayerManager.player2.Hands.Clear();
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Host.Run(c);
    }

    public static string Output(params string[] commands)
    {
        TextWriter old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        // The finally block puts the console writer back even when a command throws, so later
        // output is not swallowed.
        try { Do(commands); }
        finally { Console.SetOut(old); }
        return w.ToString();
    }
}
