/*
 * Drives a character's look from text commands. Command sets flags and targets or starts short
 * coroutines. BlinkMethod, started in Start, reads the shared fields tor, thinkmode, toyori, FR,
 * bodyto, legto and antilegto every 0.1 seconds and writes them to the renderer's material and to
 * the leg and body transforms. Meanwhile the coroutines move vis and rott directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZunuAnime : MonoBehaviour
{
    [SerializeField] MeshRenderer myRenderer;

    float tor = 0;
    [SerializeField] Transform leftLeg,rightLeg,body;

    IIR1d iir = new IIR1d(1);
    bool thinkmode = false;

    Coroutine cor;

    /// <summary>
    /// Each command first clears toyori and thinkmode, so "left", "right" and "think" last only
    /// until the next command. bodyto and legto keep their values unless the command sets them, and
    /// an unknown string only does this reset.
    /// </summary>
    public void Command(string kore)
    {
        if (cor != null)
        {
            StopCoroutine(cor);
            cor = null;
            vis.localPosition = vispos;
            rott.localEulerAngles = Vector3.zero;
            tor = 0;
            antilegto = false;
        }
        toyori = 0;
        thinkmode = false;
        switch (kore)
        {
            case "invisible": FR = 0; break;
            case "visible": FR = 1; break;
            case "stand":bodyto = false; legto = false;  break;
            case "walk":case "run": bodyto = true; legto = true; break;
            case "damage": bodyto = true; legto = false; break;
            case "joy": cor = StartCoroutine(JoyWork()); break;
            case "think": thinkmode = true; break;
            case "left": toyori = -1; break;
            case "right": toyori = +1; break;
            case "superjoy": cor = StartCoroutine(SuperJoyWork()); break;
            case "fun": cor = StartCoroutine(FunWork()); break;
            case "rotate": cor = StartCoroutine(RotateWork()); break;
        }
    }

    [SerializeField] Transform vis,rott;
    Vector3 vispos;
    
    IEnumerator RotateWork()
    {
        tor = -24;
        yield return new WaitForSeconds(0.5f);
        // ratio grows by 1.5 per second, so tor sweeps from 0 to 360 in about two thirds of a
        // second.
        for(float ratio = 0;ratio < 1;ratio += Time.deltaTime*1.5f)
        {
            tor = ratio*360;
            yield return null;
        }
        tor = 360;
        yield return new WaitForSeconds(1f);
        tor = 0;
        iir.Hack(thinkmode?-60:0);
    }

    IEnumerator JoyWork()
    {
        var spos = vis.transform.localPosition;
        // Two hops of four 0.065 s steps each, at heights of 0.1875, then 0.25, then 0.1875, then
        // back to spos.
        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForSeconds(0.065f);
            vis.localPosition = spos + Vector3.up * 0.3f / 2 * 1.25f;
            yield return new WaitForSeconds(0.065f);
            vis.localPosition = spos + Vector3.up * 0.4f / 2 * 1.25f;
            yield return new WaitForSeconds(0.065f);
            vis.localPosition = spos + Vector3.up * 0.3f / 2 * 1.25f;
            yield return new WaitForSeconds(0.065f);
            vis.localPosition = spos + Vector3.up * 0f / 2 * 1.25f;
        }

    }
    IEnumerator SuperJoyWork()
    {
        int speed = 7;
        int height = 0;
        var spos = vis.transform.localPosition;
        int step = 0;
        // speed counts 7, 6, 5 down to −7, so height runs 7, 13, 18 … 28, 28 … 7, 0 over 15 steps,
        // peaking 1.4 units up. On the fifteenth step, step * 12 reaches 180°, so the cosine term
        // completes a full 360° turn just as height returns to zero and the loop ends.
        do
        {
            rott.localEulerAngles = Vector3.forward* (1f - Mathf.Cos(++step * 12 * Mathf.Deg2Rad)) * 180;
            height += speed--;
            vis.localPosition = spos + Vector3.up * height * 0.05f;
            yield return new WaitForSeconds(0.05f);
        } while (height != 0);
        rott.localEulerAngles = Vector3.zero;
    }
    bool bodyto, legto, antilegto;
    int bodyphase = 0;
    int legphase = 0;
    IEnumerator FunWork()
    {
        bodyto = true;
        legto = true;
        yield return new WaitForSeconds(0.4f);
        bodyto = false;
        legto = false;

        yield return new WaitForSeconds(0.3f);
        legto = true;
        antilegto = true;
        yield return new WaitForSeconds(0.4f);
        legto = false;
        antilegto = false;
    }

    void Start()
    {
        vispos = vis.localPosition;
        StartCoroutine(MainMethod());
        StartCoroutine(BlinkMethod());
    }
    IEnumerator BlinkMethod()
    {
        iir.SetHz(0.2f);
        while(true)
        {
            // Each tick moves yori halfway toward toyori. _Faced jitters between 0.7 and 1.3 times
            // FR, so it stays 0 while invisible.
            yori = Mathf.Lerp(yori, toyori, 0.5f);
            myRenderer.material.SetFloat("_Yori", yori);
            myRenderer.material.SetFloat("_Faced", Random.Range(0.7f,1.3f)*FR);
            float value = iir.Put(tor + (thinkmode?-60:0));
            myRenderer.material.SetFloat("_FRotate", value+Mathf.Sin(Time.time*Mathf.PI)*3);

            // Each tick steps a phase by one toward its flag. legphase stays within 0 to 3, and
            // bodyphase within −3 to 3, with antilegto pulling it negative. At 3 the legs spread
            // to ±45° and the body rises from 0.17 to 0.27.
            if (bodyto && bodyphase < 3)
                bodyphase++;
            if (!bodyto && bodyphase > 0)
                bodyphase--;

            if (legto && legphase < 3)
                legphase++;
            if (!legto && legphase > 0)
                legphase--;

            if (antilegto && bodyphase > -3)
                bodyphase--;
            if (!antilegto && bodyphase < 0)
                bodyphase++;

            leftLeg.transform.localEulerAngles = Vector3.forward * legphase * -15;
            rightLeg.transform.localEulerAngles = Vector3.forward * legphase * 15;
            body.transform.localEulerAngles = Vector3.forward * -bodyphase * 15;
            body.transform.localPosition = Vector3.up * (0.17f+ Mathf.Abs(bodyphase) / 3f * 0.1f);


            yield return new WaitForSeconds(0.1f);
        }
    }

    float toyori = 0;
    float yori = 0;
    int FR = 1;
    IEnumerator MainMethod()
    {
        tor = 0;
        yield break;
    }
}
