/*
 * Turns the body with coroutines started by Q, W, E and R, and flings it when a child part reports
 * a hit. Each running turn writes its current sine-shaped speed into adts. Call sums those speeds
 * into the fling force, zeroes the velocity and sets a pause hs. While hs counts down, turns wait
 * and Update holds the body still. When the pause ends, Update applies the stored velocity, and
 * FixedUpdate trails the camera and shakes it by quake.
 */
using System.Linq;
using UnityEngine;
using System.Collections;

public class clocker : MonoBehaviour
{
    IIR cam = new IIR(1f);
    private bool sf;
    float[] adts = new float[4];
    bool[] tasks = new bool[4];
    float hs;
    Vector3 cv;
    Vector3 vs;
    bool slp;
    float stt;
    [SerializeField] Rigidbody2D myrigid;
    float quake;
    /// <summary>
    /// Acts only once after each turn starts, because Rott sets sf and this method clears it.
    /// Example: W at mid-turn gives an adts sum of 1. With ii 1, the force is 7.5, the stored
    /// velocity 11.25, and the pause and shake 0.075.
    /// </summary>
    public void Call(int ii)
    {
        if (sf == false)
        {
            return;
        }
        float p = adts.Sum(t => t);
        Vector2 force = Quaternion.AngleAxis(transform.localEulerAngles.z, Vector3.forward) * Vector3.down * ii * p * 5f * 1.5f;
        vs = myrigid.velocity * 0f + force * 1.5f;
        sf = false;
        myrigid.velocity = Vector3.zero;
        hs = 0.01f * force.magnitude;
        slp = true;
        Sound2.PlaySE("metal");
        quake = 0.01f * force.magnitude;
        PlayerPrefs.SetFloat("yy", transform.position.y);
        PlayerPrefs.SetFloat("xx", transform.position.x);
    }
    private void Awake()
    {
        float cx = PlayerPrefs.GetFloat("xx");
        float cy = PlayerPrefs.GetFloat("yy");
        transform.position = new Vector3(cx, cy, 0);
    }
    void FixedUpdate()
    {
        quake = Mathf.Max(0f, quake - Time.fixedDeltaTime);
        cam.SetHz(Time.fixedDeltaTime * 2f);
        cv = cam.Put(transform.position + Vector3.back * 30) + quake * Random.insideUnitSphere * 2f;
        Camera.main.transform.position = cv;
    }
    void Update()
    {
        if(slp)
        {
            hs = hs - Time.deltaTime;
            if(hs > 0)
            {
                myrigid.velocity = Vector3.zero;
                return;
            }
            myrigid.velocity = vs;
            slp = false;
            Sound2.PlaySE("air3");
            myrigid.WakeUp();
        }
        if (Input.GetKeyDown(KeyCode.Q) && !tasks[0])
        {
            StartCoroutine(Rott(180, 0));
        }
        if (Input.GetKeyDown(KeyCode.W) && !tasks[1])
        {
            StartCoroutine(Rott(90, 1));
        }
        if (Input.GetKeyDown(KeyCode.E) && !tasks[2])
        {
            StartCoroutine(Rott(-90, 2));
        }
        if (Input.GetKeyDown(KeyCode.R) && !tasks[3])
        {
            StartCoroutine(Rott(-180, 3));
        }
    }
    IEnumerator Rott(int i, int index)
    {
        stt = i / 90;
        int sgt = i;
        sf = true;
        tasks[index] = true;
        float task = i;
        // The loop runs about 0.4 s. Each step is clamped to the angle left in task, and the
        // remainder is added afterwards, so the turn always totals i degrees.
        for (float ratio = 0f; ratio < 1f; ratio += Time.deltaTime * 2.5f)
        {
            float k = Mathf.Sin(ratio * Mathf.PI) * Time.deltaTime * 2.5f * sgt * 180f / 114.5f;
            if (task > 0)
            {
                k = Mathf.Min(k, task);
            }
            if (task < 0)
            {
                k = Mathf.Max(k, task);
            }
            transform.localEulerAngles += Vector3.forward * k;
            task -= k;
            adts[index] = stt = i / 90 * Mathf.Sin(ratio * Mathf.PI);
            // Freezes the turn while the pause set by Call runs.
            yield return new WaitWhile(() => hs > 0);
        }
        transform.localEulerAngles += Vector3.forward * task;
        adts[index] = 0;
        tasks[index] = false;
    }
}
