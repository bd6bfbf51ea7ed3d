/*
 * Shows queued captions one at a time. Work adds a string, and a loop started in Awake takes one
 * per frame and waits for its whole animation to end before the next. Each caption is drawn on two
 * text meshes that slide in from opposite sides while fading up, jitter in place, then slide back
 * out. Meanwhile two bars sweep across in opposite directions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class TelopWork : MonoBehaviour {
    [SerializeField]
    private TextMesh telopLeft;
    [SerializeField]
    private TextMesh telopRight;
    [SerializeField]
    private GameObject asd;
    [SerializeField]
    private GameObject asd2;

    private Coroutine cor;

    private static TelopWork self;

    Queue<string> task = new Queue<string>();

    private void Awake() {
        self = this;
        StartCoroutine(MyLoop());
    }

    IEnumerator MyLoop() {
        while (true) {
            yield return null;

            if(task.Count > 0) {
                string caption = task.Dequeue();
                // Waiting on Cor here keeps captions from overlapping and keeps their order.
                yield return StartCoroutine(Cor(caption));
            }
        }
    }

    public static void Work(string str) {
        // Empty strings are dropped rather than shown as a blank caption; Work needs an instance
        // that has run Awake.
        if(str == "") {
            return;
        }

        self.task.Enqueue(str);
    }

    /// <summary>
    /// Starts a caption at once, bypassing the queue and cutting off one started here.
    /// </summary>
    void MyWork(string str) {
        if(cor != null) {
            StopCoroutine(cor);
        }
        cor = StartCoroutine(Cor(str));
    }

    IEnumerator STWork() {
        asd.SetActive(true);
        asd2.SetActive(true);
        // ratio goes from 0 to 1 in 0.75 s: asd2 moves from x = -1000 to 1000 at y = 60 and asd
        // the opposite way at y = -60; at ratio 0.5 both pass x = 0.
        for(float ratio = 0;ratio < 1;ratio += Time.deltaTime / .75f ) {
            asd2.transform.localPosition = new Vector3(-1000 + ratio * 2000,60,0);
            asd.transform.localPosition = new Vector3(1000 - ratio * 2000,-60,0);
            yield return null;
        }
        asd.SetActive(false);
        asd2.SetActive(false);
    }

    IEnumerator Cor(string str) {

        StartCoroutine(STWork());

        yield return new WaitForSeconds(0.05f);

        // Longer text gets a smaller font: 25 characters give 36, 15 give 48, and 10 or fewer give
        // 64.
        if(str.Length > 20) {
            telopLeft.fontSize = 36;
            telopRight.fontSize = 36;
        }
        else if(str.Length > 10) {
            telopLeft.fontSize = 48;
            telopRight.fontSize = 48;
        }
        else {
            telopLeft.fontSize = 64;
            telopRight.fontSize = 64;
        }

        // One cream colour at alpha steps of 0.25, 0.5 and 0.75, used for the fade in and out.
        Color cc1 = new Color(255 / 255f,248 / 255f,224 / 255f,.25f);
        Color cc2 = new Color(255 / 255f,248 / 255f,224 / 255f,.5f);
        Color cc3 = new Color(255 / 255f,248 / 255f,224 / 255f,.75f);

        telopLeft.text = str;
        telopRight.text = str;

        telopLeft.gameObject.SetActive(true);
        telopRight.gameObject.SetActive(true);

        telopLeft.color = cc1;
        telopRight.color = cc1;

        // Starts 40 units left and right of centre, each with up to 1 unit of random jitter, then
        // closes to 10 and to 0.
        telopLeft.transform.localPosition = (Random.insideUnitSphere * .1f - Vector3.right * 4)*10;
        telopRight.transform.localPosition = (Random.insideUnitSphere * .1f + Vector3.right * 4)*10;

        yield return new WaitForSeconds(.05f);

        telopLeft.color = cc2;
        telopRight.color = cc2;

        telopLeft.transform.localPosition = (Random.insideUnitSphere * .1f - Vector3.right)*10;
        telopRight.transform.localPosition = (Random.insideUnitSphere * .1f + Vector3.right)*10;
        yield return new WaitForSeconds(.05f);

        telopLeft.color = cc3;
        telopRight.color = cc3;
        for(int i = 0;i < 16;i ++) {
            telopLeft.transform.localPosition = (Random.insideUnitSphere * .1f)*10;
            telopRight.transform.localPosition = (Random.insideUnitSphere * .1f)*10;
            yield return new WaitForSeconds(.1f);
            // Holds for up to 16 × 0.1 s, about 1.6 s, but once i passes 8, after about 1 s, a
            // waiting caption ends it early.
            if(task.Count > 0 && i > 8) {
                break;
            }
        }

        telopLeft.color = cc2;
        telopRight.color = cc2;

        telopLeft.transform.localPosition = (Random.insideUnitSphere * .1f - Vector3.right)*10;
        telopRight.transform.localPosition = (Random.insideUnitSphere * .1f + Vector3.right)*10;
        yield return new WaitForSeconds(.05f);

        telopLeft.color = cc1;
        telopRight.color = cc1;

        telopLeft.transform.localPosition = (Random.insideUnitSphere * .1f - Vector3.right * 4)*10;
        telopRight.transform.localPosition = (Random.insideUnitSphere * .1f + Vector3.right * 4)*10;

        yield return new WaitForSeconds(.05f);

        telopLeft.gameObject.SetActive(false);
        telopRight.gameObject.SetActive(false);
        cor = null;
    }
}
