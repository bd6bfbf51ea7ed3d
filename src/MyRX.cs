/*
 * Runs timed callbacks from static calls by lazily creating one hidden MonoBehaviour host that
 * survives scene loads and starting coroutines on it. Invoker calls an action once after a delay,
 * and Fader feeds a 0-to-1 ratio to a callback every frame. OneShotSrc2 plays a clip on its own
 * AudioSource and destroys its object when the clip is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class MyRX : MonoBehaviour // 基本的なUnity標準機能を複数かぶらないように搭載したスクリプト
{
  //<summary>
  //自身に乱数を保持
  //</summary>
  private static System.Random _Rand = new System.Random();

  public delegate void Fade(float f);

  //<summary>
  //IEnumerableから実在する乱数で要素をとる
  //</summary>
  public static T RandomElementAt<T>(IEnumerable<T> ie)
  {
    // Counts the sequence, then walks it again up to the drawn index; an empty sequence draws 0
    // and ElementAt throws.
    return ie.ElementAt(_Rand.Next(ie.Count()));
  }

  private static MyRX self;

  private static void MakeSelf()
  {
    // Only the first call builds the host, so all delayed callbacks share one GameObject.
    if (self != null) { return; }
    var go = new GameObject();
    self = go.AddComponent<MyRX>();
    DontDestroyOnLoad(go);
  }

  //<summary>
  //MonoBehaviourの拡張機能　任意のタイミングでUnityEvent実行
  //使用例 MyRX.Invoker(0.5f, ()=>{MyFunction();});
  //</summary>
  public static void Invoker(float tm, UnityAction kore)
  {
    MakeSelf();
    MyRX.self.StartCoroutine(InvokerCor(tm, kore));
  }

  public static IEnumerator InvokerCor(float tm, UnityAction kore)
  {
    yield return new WaitForSeconds(tm);
    kore();
  }

  //<summary>
  //MonoBehaviourの拡張機能　コルーチンを使用した　徐々に変化する値を関数に当てはめる
  //使用例　MyRX.Fader(1f, (ff) => image.color = Color.blue * ff);
  //</summary>
  public static void Fader(float tm, Fade kore)
  {
    MakeSelf();
    MyRX.self.StartCoroutine(FadeCor(tm, kore));
  }

  /// <summary>
  /// The callback always sees 0 first and exactly 1 last. With tm 0.5 at 60 frames per second the
  /// ratio grows by about 0.033 per frame, so the fade takes about 30 frames; tm 0 makes the step
  /// infinite, so the loop ends after one frame.
  /// </summary>
  public static IEnumerator FadeCor(float tm, Fade kore)
  {
    float ratio = 0;
    while (ratio < 1f)
    {
      kore(ratio);
      yield return null;
      ratio += Time.deltaTime / tm;
    }
    kore(1);
  }
}

public sealed class OneShotSrc2 : MonoBehaviour
{
  private AudioSource srcc;
  private bool bgmed;
  private void Update()
  {
    // Only a clip started as background music follows volume changes while it plays.
    if (!bgmed) return;

    srcc.volume = Sound2.BGMVolume;
  }

  public void PlaySE(AudioClip kore, bool is3d, float volume, bool isbgmed = false)
  {
    AudioSource src = GetComponent<AudioSource>();
    this.bgmed = isbgmed;
    this.srcc = src;

    src.volume = bgmed ? Sound2.BGMVolume : volume;
    src.maxDistance = 64;
    src.minDistance = 24;
    src.rolloffMode = AudioRolloffMode.Linear;
    src.dopplerLevel = 0.0f;
    src.spatialBlend = is3d ? 1.0f : 0.0f;
    src.PlayOneShot(kore);
    // The delay is the clip length plus 0.1 s, multiplied by the time scale when that is above 1:
    // a 2 s clip at time scale 2 lives 4.2 s.
    Destroy(gameObject, (kore.length + 0.1f) * Mathf.Max(1, Time.timeScale));
  }
}
