/*
 * Shows a single body part with no motion and calls its MyUpdate every 0.1 s.
 */
using UnityEngine;
using System.Collections;

public class SBFixed : SimpleBoneBase
{
  [SerializeField] private TexAnlNormal body;

  public override void SetBox(GameObject src)
  {
    // The last flag is true for every move style except StayPlane.
    body.SetBox(src, 2, moveStyle != MoveStyle.StayPlane);
  }

  protected override void SwitchTex(CharaTex data, Texture2D tex)
  {
    switch (data.kind)
    {
      case "body":
        body.Make(data, tex);
        break;
    }
  }

  protected override IEnumerator MainMethod()
  {
    while (true)
    {
      body.MyUpdate();
      yield return new WaitForSeconds(0.1f);
    }
  }
}
