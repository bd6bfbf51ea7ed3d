// Starts the game as the host does, on an NCMB store and PlayerPrefs of the test's own, and types
// commands into it.
using System;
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
        foreach (Type t in typeof(CZMenu).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            t.TypeInitializer?.Invoke(null, null);
        }
        Host.Boot();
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
        try { Do(commands); }
        finally { Console.SetOut(old); }
        return w.ToString();
    }
}
