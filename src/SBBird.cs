/*
 * Animates a bird with a body and two wings. Update sets the wings' lg0 every frame, flapping them
 * on a sine or holding them at a fixed angle after damage, while MainMethod calls MyUpdate on each
 * part every uframe seconds.
 */
using UnityEngine;
using System.Collections;

public class SBBird : SimpleBoneBase
{
  [SerializeField] private TexAnlNormal body;
  [SerializeField] private TexAnlNormal leftWing;
  [SerializeField] private TexAnlNormal rightWing;
  private bool nw = false;

  protected override IEnumerator MainMethod()
  {
    while (true)
    {
      body.MyUpdate();
      leftWing.MyUpdate();
      rightWing.MyUpdate();
      yield return new WaitForSeconds(uframe);
    }
  }

  public override void SetBox(GameObject src)
  {
    body.SetBox(src, 2f, true);
  }

  protected override void SwitchTex(CharaTex data, Texture2D tex)
  {
    if (data.kind == "body") { body.Make(data, tex); }
    else if (data.kind == "leftWing") { leftWing.Make(data, tex); }
    else if (data.kind == "rightWing") { rightWing.Make(data, tex); }
  }

  private void Update()
  {
    if (nw)
    {
      leftWing.lg0 = 30f;
      rightWing.lg0 = -30f;
    }
    else
    {
      // sin(3πt) repeats every 2/3 s, and the right wing gets the same angle negated, so the wings
      // mirror each other.
      leftWing.lg0 = Mathf.Sin(Time.time * Mathf.PI * 3f) * 60f;
      rightWing.lg0 = Mathf.Sin(Time.time * Mathf.PI * 3f) * -60f;
    }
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
        // The attack names leave the current flap state as it was.
        nw = false; break;
      case "damage":
        nw = true; break;
      case "attack2":
      case "attack":
        break;
    }
  }
}
