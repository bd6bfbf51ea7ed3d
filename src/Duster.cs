/*
 * Kicks up a spray of dust streaks at a point. Demand puts kibo clones of the template under a new
 * empty object and destroys that object, children included, after one second. Each clone's Start
 * animates its child streak and shader phase in twentieth-second steps, then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Duster : MonoBehaviour
{
    bool org = true;
    [SerializeField]
    private MeshRenderer myrenderer;
    [SerializeField]
    private GameObject myChild;
    public float step;
    static Duster src;
    public static GameObject Demand(Vector3 point, int kibo, float angle,float haba, bool mini = false)
    {
        // "kibo" means large when set value is higher
        GameObject primalObject = new GameObject();
        primalObject.transform.position = point;
        for (int i = 0; i < kibo; i++)
        {
            var streak = Instantiate(src);
            streak.org = false;
            streak.transform.position = point;
            streak.gameObject.hideFlags = HideFlags.HideInHierarchy;
            // Integer ranges give widths of 0.4 to 1.0 and heights of 0.4 to 1.4, halved, and
            // halved again when mini.
            streak.transform.localScale = new Vector3(Random.Range(2, 6) / 5f, Random.Range(2, 8) / 5f, 1f) * (mini ? 0.5f : 1f) * 0.5f;
            streak.step = Random.Range(0.05f, 0.15f) * 1.5f;
            // Each streak points at angle plus a random spread of up to haba degrees either way.
            streak.transform.localEulerAngles = Vector3.forward * (Random.Range(-haba, haba) + angle);
            streak.gameObject.SetActive(true);
            streak.transform.SetParent(primalObject.transform);
        }
        Destroy(primalObject.gameObject, 1f);
        return primalObject;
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
        // Starting at 0.2 keeps 0.1 / ratio finite; with step 0.15 the ratio goes 0.2, 0.5, 0.8,
        // so the streak lasts three steps.
        float ratio = 0.2f;
        while (ratio < 1f)
        {
            myChild.transform.localScale = new Vector3(ratio*0.5f,0.1f/ratio,1)*Mathf.Clamp01(ratio*3);
            // Rises toward 1.5 units, reaching about 1.41 at ratio 1.
            myChild.transform.localPosition = Vector3.up*1.5f*(1f-Mathf.Pow(0.5f,ratio*4));
            myrenderer.material.SetFloat("_Phase", Mathf.Sqrt(ratio));
            yield return new WaitForSeconds(1f / 20f);
            ratio += step * 2;
        }
        Destroy(myrenderer.material);
        Destroy(gameObject);
    }
}
