/*
 * Holds texture, audio and animated-sprite settings in static lookups. Sprite settings come either
 * from info.json files read from disk once per folder, keyed by folder plus name, or from one
 * asset bundle that replaces them with bare names and also fills the textures and clips by file name.
 * Lookups return null, a default entry or a 0/1/2 status instead of throwing on unknown names.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using LitJson;
using System;

public class AnimedSprite
{
  public string name;
  public int split;
  public int splitV;
  public int frame;
  public bool loop;
  public int rotate;
  public int pulse;
}

public static class ResManager
{
  private static Dictionary<string, Texture2D> texLib = new Dictionary<string, Texture2D>();
  private static Dictionary<string, AudioClip> sndLib = new Dictionary<string, AudioClip>();
  public static string actorPath;
  public static string masterPath;
  public static string defaultPath;
  private static List<string> asprsfiles = new List<string>();
  private static Dictionary<string, AnimedSprite> asprs;
  private static Dictionary<string, bool> loadManager = new Dictionary<string, bool>();

  /// <summary>
  /// Looks in the actor's gadget folder first, then in the shared gadget folder, then under the
  /// bare code. A miss stores a new entry that holds only the name, so later calls get that same
  /// object.
  /// </summary>
  public static AnimedSprite DemandASpr(string code)
  {
    AddSprs(masterPath + "Gadgets/");
    AddSprs(masterPath + "Actors/" + actorPath + "/Gadgets/");

    string key = masterPath + "Actors/" + actorPath + "/Gadgets/" + code;

    if (asprs.ContainsKey(key)) { return asprs[key]; }

    key = masterPath + "Gadgets/" + code;

    if (asprs.ContainsKey(key)) { return asprs[key]; }
    if (asprs.ContainsKey(code)) { return asprs[code]; }

    asprs.Add(code, new AnimedSprite() { name = code });

    return asprs[code];
  }

  private static void AddSprs(string path)
  {
    if (asprs == null) { asprs = new Dictionary<string, AnimedSprite>(); }
    // The folder is recorded before the file check, so a folder without info.json is never read
    // again.
    if (asprsfiles.Contains(path)) { return; }
    asprsfiles.Add(path);
    if (!File.Exists(path + "info.json")) { return; }

    var kore = JsonMapper.ToObject<AnimedSprite[]>(File.ReadAllText(path + "info.json"));
    foreach (var k in kore)
    {
      // Dictionary.Add throws if a name repeats within one folder's file.
      asprs.Add(path + k.name, k);
    }
  }

  public static void AllInFromAssetBundle(AssetBundle kore)
  {
    var info = kore.LoadAsset<TextAsset>("info");

    asprs = new Dictionary<string, AnimedSprite>();
    foreach (var k in JsonMapper.ToObject<AnimedSprite[]>(info.text))
    {
      asprs.Add(k.name, k);
    }

    foreach (var f in kore.GetAllAssetNames())
    {
      if (f == "info") { continue; }
      // Textures are keyed by the part after the last slash, so two assets with the same file name
      // in different folders make Add throw.
      var fileName = f.Substring(f.LastIndexOf('/') + 1);
      var snd = kore.LoadAsset<AudioClip>(f);
      if (snd != null) { sndLib.Add(fileName, snd); continue; }
      texLib.Add(fileName, kore.LoadAsset<Texture2D>(f));
    }
  }

  public static void Clear()
  {
    texLib.Clear();
    sndLib.Clear();
    loadManager.Clear();
  }

  /// <summary>
  /// With cutter set, "a/b/c.png" is looked up as "c.png".
  /// </summary>
  public static Texture2D GetTex(string kore, bool cutter = false)
  {
    if (cutter) { kore = kore.Substring(kore.LastIndexOf('/') + 1); }

    if (!texLib.ContainsKey(kore)) { return null; }
    return texLib[kore];
  }

  public static AudioClip GetAudio(string kore)
  {
    if (!sndLib.ContainsKey(kore)) { return null; }
    return sndLib[kore];
  }

  /// <summary>
  /// Returns 2 when the clip is already cached, 1 when only the file exists on disk, and 0 when
  /// neither holds.
  /// </summary>
  public static int CheckAudio(string kore)
  {
    if (sndLib.ContainsKey(kore)) { return 2; }
    if (File.Exists(kore)) { return 1; }
    return 0;
  }

  public static int CheckTex(string kore, bool cutter = false)
  {
    string key = cutter ? kore.Substring(kore.LastIndexOf('/') + 1) : kore;

    if (texLib.ContainsKey(key)) { return 2; }
    if (File.Exists(kore)) { return 1; }
    return 0;
  }
}
