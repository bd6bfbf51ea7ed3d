/*
 * Spawns blood drops that burst outward from a point, grow, linger and fade. One inactive scene
 * instance serves as the template: it stores itself in src and hides on Start. Demand clones it
 * under the same parent with a position, tint and scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BloodyWork : MonoBehaviour
{
    static BloodyWork src;
    [SerializeField]
    private SpriteRenderer myspriter;
    Color mycolor;
    public static BloodyWork Demand(Vector3 pos, Color mcolor, float scale = 1f)
    {
        var returner = Instantiate(src);
        returner.transform.SetParent(src.transform.parent);
        returner.transform.localPosition = pos;
        returner.ms = scale;
        returner.transform.localScale = Vector3.one*scale;
        returner.gameObject.SetActive(true);
        // The clone's org would otherwise keep its true initializer; clearing it before the
        // clone's Start runs makes the clone animate instead of taking over as the template.
        returner.org = false;
        returner.mycolor = mcolor;
        return returner;
    }
    bool org=true;
    float ms;
    IEnumerator Start()
    {
        if (org)
        {
            src = this;
            gameObject.SetActive(false);
            yield break;
        }
        myspriter.color = mycolor;
        // A random offset in the xy plane; the constants multiply to 3.375, so with the 2 to 3
        // range its length stays under 10.125 times ms.
        Vector3 offset=UnityEngine.Random.insideUnitSphere*UnityEngine.Random.Range(2f,3f)*0.5f*6f*24f/2f/16f*ms*1.5f;
        float sizeRatio = UnityEngine.Random.Range(0.2f, 1.5f);
        offset.z = 0f;
        Vector3 fpos = transform.localPosition;
        Vector3 to = fpos + offset;
        float ratio=0f;
        // Ratio takes 0, 0.48 and 0.96, so the drop grows in three steps from zero size and stops
        // at 96 percent of the offset; each step waits for Rez.GetPulse(32) and then one more
        // frame.
        while (ratio < 1f)
        {
            transform.localScale =Vector3.one*ratio*sizeRatio*ms;
            transform.localPosition = Vector3.Lerp(fpos, to,ratio);
            yield return new WaitUntil(()=>Rez.GetPulse(32));
            yield return null;
            ratio += 0.48f;
        }
        yield return new WaitForSeconds(0.65f);
        ratio = 0f;
        // Alpha steps through 1, 0.65 and 0.30, and the loop ends at ratio 1.05, so the drop is
        // destroyed while still faintly visible.
        while (ratio < 1f)
        {
            mycolor.a =1f- ratio;
            myspriter.color = mycolor;
            yield return new WaitUntil(() => Rez.GetPulse(16));
            yield return null;
            ratio += 0.35f;
        }
        Destroy(gameObject);
    }
}
