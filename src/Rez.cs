/*
 * Keeps a music timeline in step with BPM and plays sound effects on its beat boundaries. A JSON
 * description is loaded first, then Run starts the clock. After that, Update advances the time
 * each frame, and ManualUpdate, called once per frame, plays the phase clips and queued tasks and
 * sets the _Rez shader value. Each phase has a first and a second part counted in quarter bars;
 * Next requests the change clip and a move to the following phase, and PresentNext reports that
 * move once.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public sealed class RezData
{
  public double BPM = 120;
  public RezPhase[] phases;
  public RezSE[] ses;
  public int partTime;
}

public sealed class Rez : MonoBehaviour
{
  /// <summary>
  /// This is set in Awake, so the static calls need the component to be present and awake first.
  /// </summary>
  private static Rez self;

  private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

  private Dictionary<string, RezTask> rezList = new Dictionary<string, RezTask>();

  private string motherPath;
  private AssetBundle localKore;

  private float oldTime;
  private float startTime;
  private float nowTime;
  private int offsetSeq;

  private int phase;

  private bool toNextP;
  private bool toNextT;
  private bool preNext;

  private bool ready;
  private RezData data;
  /// <summary>
  /// The index wraps, so after the last phase the timeline starts over at the first.
  /// </summary>
  private RezPhase NowPhase { get { return data.phases[phase % data.phases.Length]; } }

  public static void LoadJson(string kore)
  {
    self.motherPath = kore;
    TextAsset json = Resources.Load(self.motherPath + "/main") as TextAsset;
    self.data = JsonMapper.ToObject<RezData>(json.text);
    self.LoadClips();
  }

  public static void LoadJsonFromAssetBundle(AssetBundle kore)
  {
    self.localKore = kore;
    TextAsset json = kore.LoadAsset<TextAsset>("main");
    self.data = JsonMapper.ToObject<RezData>(json.text);
    self.LoadClipsFromAssetBundle();
  }

  public static void Run()
  {
    // The clock starts half a second later, so the time is negative at first.
    self.startTime = Time.time + 0.5f;
    self.offsetSeq = PartTime;
    self.ready = true;
  }

  public static int PartTime { get { return self.data.partTime; } }

  public static bool Next { set { self.toNextP = value; } }

  public static void SetTask(string key, int seq, int max = 999) { self._SetTask(key, seq, max); }

  public static void PlaySE(string key) { Sound2.PlaySE(self.clips[key], true); }

  public static bool GetPulse(float seq) { return self._GetPulse(seq); }

  public static float GetPhase() { return self._GetPhase(); }

  public static bool PresentNext()
  {
    if (self.preNext)
    {
      self.preNext = false;
      return true;
    }
    return false;
  }

  public static float BPM { get { return (float)self.data.BPM; } }

  private void Awake()
  {
    self = this;
  }

  private void LoadClipsFromAssetBundle()
  {
    foreach (var k in data.ses)
    {
      CheckClipFromAssetBundle(k.tag, k.file);
    }
    foreach (var phase in data.phases)
    {
      CheckClipFromAssetBundle(phase.firstStr, phase.firstStr);
      CheckClipFromAssetBundle(phase.secondStr, phase.secondStr);
      CheckClipFromAssetBundle(phase.changeStr, phase.changeStr);
    }
  }

  private void CheckClipFromAssetBundle(string tag, string file)
  {
    if (file == "") { return; }
    if (tag == null) { return; }
    if (clips.ContainsKey(tag)) { return; }
    AudioClip clip = localKore.LoadAsset<AudioClip>(file);
    if (clip == null) { return; }

    clips.Add(tag, clip);
  }

  private void CheckClip(string tag, string file)
  {
    if (file == "") { return; }
    if (tag == null) { return; }
    if (clips.ContainsKey(tag)) { return; }
    AudioClip clip = Resources.Load(motherPath + "/" + file) as AudioClip;
    if (clip == null) { return; }

    clips.Add(tag, clip);
  }

  private void LoadClips()
  {
    foreach (var k in data.ses)
    {
      CheckClip(k.tag, k.file);
    }
    foreach (var phase in data.phases)
    {
      CheckClip(phase.firstStr, phase.firstStr);
      CheckClip(phase.secondStr, phase.secondStr);
      CheckClip(phase.changeStr, phase.changeStr);
    }
  }

  private void _SetTask(string key, int seq, int max = 999)
  {
    // A new key queues one play; each repeat adds one more, up to max, and replaces the step size.
    if (!rezList.ContainsKey(key)) { rezList.Add(key, new RezTask(seq, 1)); }
    else
    {
      rezList[key].seq = seq;
      rezList[key].count = Mathf.Min(rezList[key].count + 1, max);
    }
  }

  private int CalcPhase(float seq)
  {
    // One bar is 240/BPM seconds, split into seq steps. At BPM 120 and seq 4 a step is 0.5 s, so
    // nowTime 3.2 gives step 6, minus offsetSeq.
    float stepTime = (240f / (float)data.BPM) / seq;
    return Mathf.FloorToInt(nowTime / stepTime) - offsetSeq;
  }

  private int CalcOldPhase(float seq)
  {
    float stepTime = (240f / (float)data.BPM) / seq;
    return Mathf.FloorToInt(oldTime / stepTime) - offsetSeq;
  }

  private float _GetPhase()
  {
    float barTime = (240f / (float)data.BPM);
    return nowTime / barTime;
  }

  private bool _GetPulse(float seq)
  {
    // This is true only when the step number differs between the previous and the current Update.
    // Calling ManualUpdate twice between Updates would fire the same boundary again.
    int old = CalcOldPhase(seq);
    int cur = CalcPhase(seq);
    return (old != cur);
  }

  private void BGMTask()
  {
    if (data == null) { return; }
    if (!GetPulse(4)) { return; }

    int ph = CalcPhase(4);
    // This is the position within a cycle of first plus second steps. With firstSeq 4 and
    // secondSeq 4, step 0 plays the first clip and step 4 plays the second clip, or the change
    // clip if a change was requested; the next step 0 then advances the phase.
    int rempt = ph % (NowPhase.firstSeq + NowPhase.secondSeq);

    if (NowPhase.autoPhase && rempt == 1) { toNextP = true; }

    if (rempt == 0)
    {
      // With no second part, rempt never equals firstSeq, so a request is taken at the cycle start
      // instead.
      if (NowPhase.secondSeq == 0 && toNextP) { toNextT = true; }
      if (toNextT)
      {
        // Adding ph rebases the count so the new phase starts again at step 0.
        phase++; offsetSeq += ph;
        toNextP = false; toNextT = false;
        preNext = true;
      }
      if (NowPhase.firstSeq > 0 && NowPhase.firstStr != null) { Sound2.PlaySEBGMed(clips[NowPhase.firstStr], false); }
    }

    if (rempt == NowPhase.firstSeq)
    {
      if (toNextP || NowPhase.autoPhase)
      {
        toNextT = true;
        Sound2.PlaySEBGMed(clips[NowPhase.changeStr], false);
      }
      else
      {
        Sound2.PlaySEBGMed(clips[NowPhase.secondStr], false);
      }
    }
  }

  public void Update()
  {
    if (!ready) { return; }
    oldTime = nowTime;
    nowTime = Time.time - startTime;
  }

  public static void ManualUpdate()
  {
    self.ManualUpdates();
  }

  public void ManualUpdates()
  {
    if (!ready) { return; }
    BGMTask();

    // The value is the fraction of the current bar, from 0 up to 1.
    Shader.SetGlobalFloat("_Rez", _GetPhase() % 1f);

    foreach (var k in rezList)
    {
      var task = k.Value;
      if (task.count > 0)
      {
        if (GetPulse(task.seq))
        {
          // Keys that are not loaded tags are passed to Sound2 by name.
          if (clips.ContainsKey(k.Key)) { Sound2.PlaySE(clips[k.Key], true); }
          else { Sound2.PlaySE(k.Key, true); }
          task.count--;
        }
      }
    }
  }

  private class RezTask
  {
    public int seq;
    public int count;

    public RezTask(int _s, int _c) { seq = _s; count = _c; }
  }
}
