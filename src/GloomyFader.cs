/*
 * Covers the screen with a colored curtain or a ragged wipe built from a generated mesh. Awake
 * stores the instance in self for the static SetCurtain, which swaps in a full quad and either
 * sets or blends its color. FadeWork instead starts a wipe that rebuilds a 128-column strip every
 * twentieth of a second, moving its lower edge along a noisy line to cover, or in a flipped copy
 * to uncover.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GloomyFader : MonoBehaviour
{
    [SerializeField]
    private MeshFilter myFilter;
    public Color toColor = Color.black;
    const int upp = 68;
    static GloomyFader self;
    void Awake()
    {
        self = this;
    }
    public static void SetCurtain(float _sec, Color toColor)
    {
        // Needs Awake to have run first, since self is set only there; the quad also replaces any
        // wipe strip.
        self.SetQua();
        self.gameObject.SetActive(true);
        // A duration of zero applies the color at once, which also avoids dividing by zero in the
        // blend.
        if (_sec == 0)
        {
            self.GetComponent<Renderer>().material.SetColor("_Color", toColor);
            return;
        }
        self.StartCoroutine(self.ColorCurtain(_sec, toColor));
    }
    IEnumerator ColorCurtain(float _sec, Color toColor)
    {
        gameObject.SetActive(true);
        Color fstColor = GetComponent<Renderer>().material.GetColor("_Color");
        float ratio = 0;
        while (ratio < 1)
        {
            GetComponent<Renderer>().material.SetColor("_Color", Color.Lerp(fstColor, toColor, ratio));
            yield return null;
            // Unscaled time keeps the blend moving while the time scale is zero; it starts from
            // whatever color the material currently holds.
            ratio += Time.unscaledDeltaTime / _sec;
        }
        GetComponent<Renderer>().material.SetColor("_Color", toColor);
    }
    public void FadeWork(bool fadeIn)
    {
        gameObject.SetActive(true);
        if (fadeIn)
        {
            StartCoroutine(FadeInWork());
            return;
        }
        StartCoroutine(FadeOutWork());
    }
    public void SetQua()
    {
        Mesh m = new Mesh();
        Vector3[] vertices = new Vector3[]
        {
            new Vector3(-1,-1),
            new Vector3(-1,1),
            new Vector3(1,-1),
            new Vector3(1,1),
        };
        int[] triangles = new int[]
        {
            0,1,2,
            2,1,3,
        };
        m.vertices = vertices;
        m.triangles = triangles;
        myFilter.mesh = m;
    }
    IEnumerator FadeOutWork()
    {
        transform.localEulerAngles = Vector3.forward * 0;
        Mesh m=new Mesh();
        // Even indices form the fixed upper edge and odd indices the moving lower edge, for 129
        // columns from x = -0.5 to 0.5 at height 68/128.
        Vector3[] vertices = new Vector3[(128 + 1) * 2];
        int[] triangles = new int[128 * 6];
        for (int i = 0; i <= 128; i++)
        {
            vertices[i * 2] = new Vector3(i - 128 / 2, upp, 0) / 128;
            vertices[i * 2 + 1] = new Vector3(i - 128 / 2, upp, 0) / 128;
        }
        for (int i = 0; i < 128; i++)
        {
            triangles[i * 6] = i * 2;
            triangles[i * 6 + 1] = i * 2 + 2;
            triangles[i * 6 + 2] = i * 2 + 1;
            triangles[i * 6 + 3] = i * 2 + 1;
            triangles[i * 6 + 4] = i * 2 + 2;
            triangles[i * 6 + 5] = i * 2 + 3;

        }
        m.vertices = vertices;
        m.triangles = triangles;
        // The wipe begins from a random dark color, each channel at most 0.5, and blends toward
        // toColor.
        Color nowColor = new Color(Random.Range(0, 0.5f), Random.Range(0, 0.5f), Random.Range(0, 0.5f), 1);
        float ratio = 0;
        do
        {
            ratio += 0.075f;
            // Eases out: at ratio 0.5, ease is 0.75.
            float ease = 1 - (1 - ratio) * (1 - ratio);
            for (int i = 0; i <= 128; i++)
            {
                // Squared Perlin noise along x gives each column an extra drop of up to ease times
                // 128, making the edge ragged.
                float drop = Mathf.PerlinNoise(i / 6.7f, 0.5f) * Mathf.PerlinNoise(i / 6.7f, 0.5f) * ease * 128;
                // Without noise, the lower edge at ease = 1 reaches (68 - 136)/128, about -0.53,
                // mirroring the upper edge at +0.53.
                vertices[i * 2 + 1] = new Vector3(i - 128 / 2, upp - drop - ease * 136, 0) / 128;
            }
            m.vertices = vertices;
            m.RecalculateBounds();
            m.RecalculateNormals();
            myFilter.mesh = m;
            GetComponent<MeshRenderer>().material.SetColor("_Color", Color.Lerp(nowColor, toColor, ratio));
            yield return new WaitForSeconds(1f / 20f);
        } while (ratio <= 1f);
    }
    IEnumerator FadeInWork()
    {
        // The uncovering wipe is the same strip turned half a turn, with ratio running back down
        // from 1.
        transform.localEulerAngles = Vector3.forward * 180;
        Mesh m = new Mesh();
        Vector3[] vertices = new Vector3[(128 + 1) * 2];
        int[] triangles = new int[128 * 6];
        for (int i = 0; i <= 128; i++)
        {
            vertices[i * 2] = new Vector3(i - 128 / 2, upp, 0) / 128;
            vertices[i * 2 + 1] = new Vector3(i - 128 / 2, upp, 0) / 128;
        }
        for (int i = 0; i < 128; i++)
        {
            triangles[i * 6] = i * 2;
            triangles[i * 6 + 1] = i * 2 + 2;
            triangles[i * 6 + 2] = i * 2 + 1;
            triangles[i * 6 + 3] = i * 2 + 1;
            triangles[i * 6 + 4] = i * 2 + 2;
            triangles[i * 6 + 5] = i * 2 + 3;

        }
        m.vertices = vertices;
        m.triangles = triangles;
        Color nowColor = new Color(Random.Range(0, 0.5f), Random.Range(0, 0.5f), Random.Range(0, 0.5f), 1);
        float ratio = 1;
        do
        {
            ratio -= 0.075f;
            float ease = 1-(1 - ratio) * (1 - ratio);
            for (int i = 0; i <= 128; i++)
            {
                float drop = Mathf.PerlinNoise(i / 6.7f, 0.5f) * Mathf.PerlinNoise(i / 6.7f, 0.5f) * ease * 128;
                vertices[i * 2 + 1] = new Vector3(i - 128 / 2, upp - drop - ease * 136, 0) / 128;
            }
            m.vertices = vertices;
            m.RecalculateBounds();
            m.RecalculateNormals();
            myFilter.mesh = m;
            // A lerp weight of 1 makes this pure black on every step.
            GetComponent<MeshRenderer>().material.SetColor("_Color", Color.Lerp(nowColor, Color.black, 1));
            yield return new WaitForSeconds(1f / 20f);
        } while (ratio > 0f);
    }
}
