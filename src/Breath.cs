/*
 * Emits short puffs of small particles from a point that can follow the mot transform. While flag
 * is set, Update spawns two copies of mine on every frame in the last quarter second of a random
 * countdown, and each copy drifts, slows and fades in its own coroutine. A non-autorun instance
 * registers itself as the static template in Awake and hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Breath : MonoBehaviour
{
    [SerializeField]
    private bool autorun;
    [SerializeField]
    private float hindo;
    [SerializeField]
    private GameObject mine;
    [SerializeField]
    public Transform mot;
    static Breath org;
    float waiter;
    bool isSrc=true;
    public bool flag;
    [SerializeField]
    private Vector3 offset;

    public static Breath Demand()
    {
        Breath br = Instantiate(org);
        br.isSrc = false;
        br.gameObject.SetActive(true);
        return br;
    }

    void Awake()
    {
        if (autorun) return;
        if (isSrc)
        {
            org = this;
            gameObject.SetActive(false);
        }
    }
    IEnumerator PtWork(GameObject kore)
    {
        // Starts moving right at 3.5 units per second plus a random part of up to 1.5; the Lerp
        // below damps this toward zero at about five times per second.
        Vector3 velocity = Vector3.right * 3.5f + (Vector3)UnityEngine.Random.insideUnitCircle * 1.5f;
        Mesh mesh=kore.GetComponent<MeshFilter> ().mesh;
        // Four colors require mine's mesh to have four vertices; only the first gets white, with
        // alpha held at 1 until halfway through the one-second life and then falling to 0.
        Color[] cols=new Color[4];
        kore.transform.localScale = Vector3.one * 0.75f;
        kore.GetComponent<MeshRenderer>().sortingLayerName = "Character";
        kore.GetComponent<MeshRenderer>().sortingOrder = 900;
        for (float ratio = 0;ratio<1;ratio+=Time.deltaTime)
        {
            kore.transform.localPosition += velocity * Time.deltaTime;
            velocity = Vector3.Lerp(velocity, Vector3.zero, Time.deltaTime * 5f);
            cols[0]= new Color(1, 1, 1, Mathf.Clamp01((1-ratio)*2));
            mesh.colors = cols;
            yield return null;
        }
        Destroy(kore);
    }

    // Update is called once per frame
    void Update()
    {
        waiter -= Time.deltaTime;
        if (waiter < 0)
        {
            // A new wait between 1 and hindo seconds; puffs spawn from when it drops below 0.25
            // until it turns negative, about a quarter second.
            waiter = UnityEngine.Random.Range(1f, hindo);
        }
        if (mot != null) {
            // The first term is zero, so the position is offset read in mot's local space.
            transform.position = mot.transform.position * 0f + mot.transform.TransformPoint(offset);
        }
        if (flag && waiter < 0.25f) {
            for (int i=0;i<2;i++)
            {
                var t=Instantiate(mine);
                t.SetActive(true);
                t.hideFlags = HideFlags.HideInHierarchy;
                t.transform.SetParent(mine.transform.parent);
                t.transform.localPosition = Vector3.zero;
                StartCoroutine(PtWork(t));
            }
        }
    }
}
