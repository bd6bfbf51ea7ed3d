/*
 * Pops a floating damage number that rises half a unit and falls back over about a second while
 * facing the camera, then destroys itself. The template needs org ticked in the inspector to
 * register as src; Demand clones it, sets text, color and a Character sorting order of 990, and
 * clears org.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Damager : MonoBehaviour
{
    [SerializeField]
    private TextMesh myText;
    [SerializeField]
    bool org;
    static Damager src;
    public static Damager Demand(string num, Color col, Vector3 pos)
    {
        var ret = Instantiate(src);
        ret.myText.text = num;
        ret.myText.color = col;
        ret.transform.SetParent(src.transform.parent);
        ret.GetComponent<MeshRenderer>().sortingLayerName = "Character";
        ret.GetComponent<MeshRenderer>().sortingOrder = 990;
        ret.transform.position = pos;
        ret.gameObject.SetActive(true);
        ret.org = false;
        return ret;
    }
    // Start is called before the first frame update
    IEnumerator Start()
    {
        if (org)
        {
            src = this;
            gameObject.SetActive(false);
            yield break;
        }
        Vector3 spos= transform.position;
        for (float ratio = 0; ratio < 1; ratio += Time.deltaTime)
        {
            // Height is (1 - 4(0.5 - r)^2) times 0.5: 0 at r = 0, a peak of 0.5 at r = 0.5, and 0
            // again at r = 1.
            transform.position = spos+(1f - (0.5f-ratio)*(0.5f-ratio)*4f)*0.5f*Vector3.up;
            transform.rotation = Camera.main.transform.rotation;
            yield return null;
        }
        Destroy(gameObject);
    }
}
