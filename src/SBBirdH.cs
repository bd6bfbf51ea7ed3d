/*
 * Animates a bird by squashing its two wing objects vertically. Ten times a second, Update feeds a
 * sine, or a constant after damage, through a low-pass filter and applies the result as the wings'
 * y scale. MainMethod separately calls MyUpdate on each part every 0.1 s and ignores uframe.
 */
using System.Linq;
using UnityEngine;
using System.Collections;

public class SBBirdH : SimpleBoneBase
{
  [SerializeField] private TexAnlBase body;
  [SerializeField] private TexAnlBase frontWing;
  [SerializeField] private TexAnlBase backWing;
  private bool nw = false;

  protected override IEnumerator MainMethod()
  {
    while (true)
    {
      body.MyUpdate();
      frontWing.MyUpdate();
      backWing.MyUpdate();
      yield return new WaitForSeconds(0.1f);
    }
  }

  public override void SetBox(GameObject src)
  {
    body.SetBox(src, 2f, true);
  }

  protected override void SwitchTex(CharaTex data, Texture2D tex)
  {
    if (data.kind == "body") { body.Make(data, tex); }
    else if (data.kind == "frontWing") { frontWing.Make(data, tex); }
    else if (data.kind == "backWing") { backWing.Make(data, tex); }
  }

  private float next;

  /// <summary>
  /// At 0.1 cycles per call and ten calls a second, the cut-off is about 1 Hz.
  /// </summary>
  private IIR1d lg0iir = new IIR1d(0.1f);

  private float flap = 0;

  private void Update()
  {
    if (next > Time.time) { return; }
    // Taking the max keeps the ten-per-second pace and skips missed ticks after a stall instead of
    // catching up in a burst.
    next = Mathf.Max(Time.time, next + 0.1f);

    if (nw) { flap = 1; }
    else { flap = Mathf.Sin(Time.time * Mathf.PI * 3f) * 2; }
    float lg0 = lg0iir.Put(flap);
    // The filter damps the sine of amplitude 2, and the clamp limits it to ±1, so the wings swing
    // between upright and flipped. Damage eases them to full height.
    frontWing.transform.localScale = new Vector3(1, Mathf.Clamp(lg0, -1f, 1f), 1);
    backWing.transform.localScale = new Vector3(1, Mathf.Clamp(lg0, -1f, 1f), 1);
  }

  public override void SetMotion(string kore)
  {
    uframe = 0.1f;
    if (motionCor != null)
    {
      StopCoroutine(motionCor);
      motionCor = null;
    }

    switch (kore)
    {
      case "stand":
      case "walk":
        nw = false;
        break;
      case "damage":
        nw = true;
        break;
      case "attack2":
      case "attack":
        break;
    }
  }
}
