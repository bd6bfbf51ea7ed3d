/*
 * Shows floating damage or heal numbers. The scene instance with org set registers itself as the
 * static template src in Start and hides. Demand clones src under the same parent, sets text,
 * colour and style, and clears org so the clone animates. Each clone jitters around its spawn
 * point with a flickering colour, fades out, and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamagerX : MonoBehaviour
{
    [SerializeField] private TextMesh myText;
    [SerializeField] private bool org=false;
    static DamagerX src;
    Style mystyle = Style.Damage;
    public enum Style
    {
        Damage, Heal
    }

    public static DamagerX Demand(string num, Color col, Vector3 pos,Style style=Style.Damage)
    {
        num = StateTexts.GuaDua(num);
        DamagerX d = Instantiate(src);
        d.myText.text = num;
        d.myText.color = col;
        d.mystyle = style;
        d.transform.SetParent(src.transform.parent);
        d.transform.position = pos;
        d.gameObject.SetActive(true);
        // Start runs after activation, not during SetActive, so clearing org here still makes the
        // clone animate instead of becoming the template.
        d.org = false;
        return d;
    }

    IEnumerator Start()
    {
        if (org)
        {
            src = this;
            gameObject.SetActive(false);
            yield break;
        }
        var spos = transform.position;
		float ratio=0;
        switch (mystyle)
        {
            case Style.Damage:
                while (ratio < 1)
                {
                    // Scaling by (1, 1, 0) keeps the jitter in the x-y plane, within 0.1 units of
                    // the spawn point.
                    transform.position = spos + Vector3.Scale(new Vector3(1, 1, 0), Random.insideUnitSphere * 0.1f);
                    // Red stays full while green is random, giving a red-to-yellow flicker. Alpha
                    // is Clamp01(2 - 2 * ratio), so it stays opaque until ratio 0.5 and reaches 0
                    // at ratio 1; at 1.5 per second that is about 0.33 and 0.67 seconds.
                    myText.color = new Color(1, Random.Range(0f, 1f),0,Mathf.Clamp01(2-ratio*2));
                    yield return null;
                    ratio += Time.deltaTime * 1.5f;
                }
                break;
            case Style.Heal:
                while (ratio < 1)
                {
                    transform.position = spos + Vector3.Scale(new Vector3(1, 1, 0), Random.insideUnitSphere * 0.1f);
                    // Heal keeps green full and randomizes red, giving a green-to-yellow flicker
                    // with the same fade.
                    myText.color = new Color(Random.Range(0f, 1f), 1, 0, Mathf.Clamp01(2 - ratio * 2));
                    yield return null;
                    ratio += Time.deltaTime * 1.5f;
                }
                break;
        }
		Destroy(gameObject);
	}
}
