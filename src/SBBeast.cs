/*
 * Animates a four-legged creature through six part objects driven from coroutines. SetMotion stops
 * the running motion and starts a new one. Each motion sets values on the parts with Sets, changes
 * the step interval uframe and the offset tolop, then waits. MainMethod, every uframe seconds,
 * applies the filtered offset to the position and calls MyUpdate on every part, so motions only
 * set values while MainMethod applies them.
 */
using UnityEngine;
using System.Collections;

public class SBBeast : SimpleBoneBase
{
  [SerializeField] private TexAnlCyr body;
  [SerializeField] private TexAnlCyr neck;
  [SerializeField] private TexAnlPiller frontLeg;
  [SerializeField] private TexAnlPiller frontLeg2;
  [SerializeField] private TexAnlPiller backLeg;
  [SerializeField] private TexAnlPiller backLeg2;
  protected override IEnumerator MainMethod()
  {
    while (true)
    {
      // X is kept when localScale.x is negative and negated otherwise, so the offset turns with
      // the facing.
      transform.localPosition = Vector3.Scale(tolopiir.Put(tolop), new Vector3(transform.localScale.x < 0 ? 1 : -1, 1, 1));
      body.MyUpdate();
      neck.MyUpdate();
      frontLeg.MyUpdate();
      frontLeg2.MyUpdate();
      backLeg.MyUpdate();
      backLeg2.MyUpdate();
      yield return new WaitForSeconds(uframe);
    }
  }

  public override void SetBox(GameObject src)
  {
    body.SetBox(src, 2f, false);
  }

  protected override void SwitchTex(CharaTex data, Texture2D tex)
  {
    // Kinds not listed here are ignored.
    switch (data.kind)
    {
      case "body":
        body.Make(data, tex);
        break;
      case "frontHand":
        frontLeg.Make(data, tex);
        break;
      case "backHand":
        frontLeg2.Make(data, tex);
        break;
      case "frontLeg":
        backLeg.Make(data, tex);
        break;
      case "backLeg":
        backLeg2.Make(data, tex);
        break;
    }
  }

  private IEnumerator Walk(float speed = 1)
  {
    // Speed 1 gives 0.3 s per pose and a 0.1 s update step; speed 2, used for run, gives 0.15 s
    // and 0.05 s. One loop is eight poses, which is 2.4 s at speed 1.
    float poseTime = 0.3f / speed;
    uframe = 0.1f / speed;
    // Every first value in the cycle is shifted by 15.
    int shift = 15;
    body.Sets(0, 0);
    // This loop runs until SetMotion stops it.
    while (true)
    {

      frontLeg.Sets(-42 + shift, 10);
      frontLeg2.Sets(9 + shift, 6);
      backLeg.Sets(-42 + shift, 10);
      backLeg2.Sets(9 + shift, 6);
      yield return new WaitForSeconds(poseTime);
      frontLeg.Sets(-30 + shift, 15);
      frontLeg2.Sets(-6 + shift, 60);
      backLeg.Sets(-30 + shift, 15);
      backLeg2.Sets(-6 + shift, 60);
      yield return new WaitForSeconds(poseTime);
      frontLeg.Sets(-15 + shift, 0);
      frontLeg2.Sets(-30 + shift, 90);
      backLeg.Sets(-15 + shift, 0);
      backLeg2.Sets(-30 + shift, 90);
      yield return new WaitForSeconds(poseTime);
      frontLeg.Sets(-3 + shift, 15);
      frontLeg2.Sets(-36 + shift, 20);
      backLeg.Sets(-3 + shift, 15);
      backLeg2.Sets(-36 + shift, 20);
      yield return new WaitForSeconds(poseTime);
      // The last four poses repeat the first four with the paired legs swapped, so each pair
      // alternates.
      frontLeg2.Sets(-42 + shift, 10);
      frontLeg.Sets(9 + shift, 6);
      backLeg2.Sets(-42 + shift, 10);
      backLeg.Sets(9 + shift, 6);
      yield return new WaitForSeconds(poseTime);
      frontLeg2.Sets(-30 + shift, 15);
      frontLeg.Sets(-6 + shift, 60);
      backLeg2.Sets(-30 + shift, 15);
      backLeg.Sets(-6 + shift, 60);
      yield return new WaitForSeconds(poseTime);
      frontLeg2.Sets(-15 + shift, 0);
      frontLeg.Sets(-30 + shift, 90);
      backLeg2.Sets(-15 + shift, 0);
      backLeg.Sets(-30 + shift, 90);
      yield return new WaitForSeconds(poseTime);
      frontLeg2.Sets(-3 + shift, 15);
      frontLeg.Sets(-36 + shift, 20);
      backLeg2.Sets(-3 + shift, 15);
      backLeg.Sets(-36 + shift, 20);
      yield return new WaitForSeconds(poseTime);
    }
  }

  private IEnumerator DamageMotion()
  {
    // A shorter step gives a quick flinch, and the neutral pose returns after 0.5 s.
    uframe = 0.05f;
    tolop = Vector3.right * 0;
    neck.Sets(0, 0);
    body.Sets(-15, -30);
    frontLeg2.Sets(0, 0);
    frontLeg.Sets(0, 0);
    backLeg2.Sets(0, 0);
    backLeg.Sets(0, 0);
    yield return new WaitForSeconds(0.5f);
    SetNeutral();
  }

  /// <summary>
  /// Three poses are held for 0.75, 0.6 and 0.4 s, 1.75 s in all, before the neutral pose and the
  /// 0.1 s step return.
  /// </summary>
  private IEnumerator AttackMotion2()
  {
    tolop = Vector3.down * 0.25f;
    uframe = 0.05f;
    frontLeg.Sets(60, -60);
    frontLeg2.Sets(60, -60);
    backLeg.Sets(45, 45);
    backLeg2.Sets(45, 45);
    yield return new WaitForSeconds(0.75f);
    // Halving the step during the lunge makes the parts update twice as often.
    uframe = 0.025f;
    tolop = Vector3.right * 0.25f;
    frontLeg.Sets(-90, 0);
    frontLeg2.Sets(-90, 0);
    backLeg.Sets(45, 0);
    backLeg2.Sets(45, 0);
    body.Sets(-15, 30);
    yield return new WaitForSeconds(0.6f);
    uframe = 0.05f;
    tolop = Vector3.down * 0.25f;
    frontLeg.Sets(60, -60);
    frontLeg2.Sets(60, -60);
    backLeg.Sets(45, 45);
    backLeg2.Sets(45, 45);
    body.Sets(0, 0);
    yield return new WaitForSeconds(0.4f);
    uframe = 0.1f;
    SetNeutral();
  }

  private IEnumerator AttackMotion()
  {
    tolop = Vector3.right * 0;
    uframe = 0.05f;
    body.Sets(-15, -45);
    frontLeg.Sets(-60, 0);
    frontLeg2.Sets(-60, 0);
    yield return new WaitForSeconds(0.5f);
    body.Sets(0, 0);
    tolop = Vector3.right * 0.5f;
    frontLeg.Sets(-45, 0);
    frontLeg2.Sets(-45, 0);
    backLeg.Sets(45, 0);
    backLeg2.Sets(45, 0);
    yield return new WaitForSeconds(0.5f);
    uframe = 0.1f;
    SetNeutral();
  }

  /// <summary>
  /// Clears the offset and every part's values except the neck's, and restores the 0.1 s step.
  /// </summary>
  private void SetNeutral()
  {
    tolop = Vector3.right * 0;
    body.Sets(0, 0);
    frontLeg.Sets(0, 0);
    frontLeg2.Sets(0, 0);
    backLeg.Sets(0, 0);
    backLeg2.Sets(0, 0);
    uframe = 0.1f;
  }

  public override void SetMotion(string kore)
  {
    uframe = 0.1f;
    // Stopping first keeps two motions from setting the parts at once; an unknown name leaves the
    // current pose in place.
    if (motionCor != null)
    {
      StopCoroutine(motionCor);
      motionCor = null;
    }
    switch (kore)
    {
      case "flatline":
      case "stand":
        SetNeutral(); break;
      case "run":
        motionCor = StartCoroutine(Walk(2)); break;
      case "walk":
        motionCor = StartCoroutine(Walk(1)); break;
      case "damage":
        motionCor = StartCoroutine(DamageMotion()); break;
      case "attack2":
        motionCor = StartCoroutine(AttackMotion2()); break;
      case "attack":
        motionCor = StartCoroutine(AttackMotion()); break;
    }
  }
}
