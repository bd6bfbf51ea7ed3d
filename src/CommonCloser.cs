/*
 * Plays the closing animation chosen by sapat, then destroys its own object. Each pattern is a
 * coroutine sequence of MyRX.FadeCor steps and fixed waits. The FadeCor callbacks are written for
 * t going from 0 to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommonCloser : MonoBehaviour
{
    [SerializeField] private Transform sub;
    [SerializeField] private SpriteRenderer kore;
    public enum SAPat
    {
        Standard,
        Crude,
        CrudeNoRot,
        Fall
    }
    [SerializeField] private SAPat sapat;

    IEnumerator Start()
    {
        switch (sapat)
        {
            case SAPat.Fall:
                // Drops sub from 6 units above to its rest position, then plays a sound.
                yield return MyRX.FadeCor(0.15f, (float t) => { sub.transform.localPosition = Vector3.up * 6 * (1 - t); });
                Sound2.PlaySE("cbreak");
                yield return new WaitForSeconds(0.25f);
                // Eight 0.05 second steps show sub on even i and hide it on odd i, so it blinks
                // four times over 0.4 seconds and ends hidden.
                for (int i = 0; i < 8; i++)
                {
                    sub.gameObject.SetActive(i%2==0);
                    yield return new WaitForSeconds(0.05f);
                }
                break;
            case SAPat.Standard:
                // kore is null-checked so this pattern also works without a sprite; the sprite
                // fades in, and after a pause the object grows from 1 to 3 times its size while
                // fading out.
                yield return MyRX.FadeCor(0.15f, (float t) => { if (kore != null) kore.color = new Color(1, 1, 1, t); });
                yield return new WaitForSeconds(0.15f);
                yield return MyRX.FadeCor(0.25f, (float t) => { transform.localScale = Vector3.one * (1 + t * 2); if (kore != null) kore.color = new Color(1, 1, 1, 1 - t); });
                break;
            case SAPat.CrudeNoRot:
            case SAPat.Crude:
                yield return MyRX.FadeCor(0.15f, (float t) => { transform.localScale = Vector3.one * t; });
                // 18 steps of 0.05 seconds take 0.9 seconds. Crude turns 135 degrees per step,
                // which returns to the start angle every 8 steps; CrudeNoRot keeps its angle.
                for (int i = 0; i < 18; i++)
                {
                    if (sapat == SAPat.Crude) transform.localEulerAngles = Vector3.forward * 135 * i;
                    yield return new WaitForSeconds(0.05f);
                }
                yield return MyRX.FadeCor(0.15f, (float t) => { transform.localScale = Vector3.one * (1 - t); });
                break;
            default:
                break;
        }
        Destroy(gameObject);
    }
}
