/*
 * Shows comic-style hit marks as camera-facing textured quads whose shader phase sweeps over a set
 * time before the object destroys itself. An inactive template registers as src in Start. Demand
 * clones it and SetUp stores duration, tint and texture, then starts Run at once, so the clone's
 * later Start finds org false and does nothing. An autoRun instance plays once with its serialized
 * values instead of registering.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComicSpriter : MonoBehaviour
{
    [SerializeField]
    private Texture2D[] comicptns;
    static ComicSpriter src;
    [SerializeField]
    bool autoRun;
    [SerializeField]
    private Renderer myRenderer;
    [SerializeField]
    private Texture2D tex;
    public Vector3 vscale;
    [SerializeField]
    private Color color;
    [SerializeField]
    private float total;
    bool org = true;
    public bool stl = false;
    MaterialPropertyBlock _block;
    public static ComicSpriter Demand(float _total, Color _color, ComicPtn _tex)
    {
        var returner=Instantiate(src);
        returner.gameObject.SetActive(true);
        returner.org = false;
        returner.SetUp(_total, _color, _tex);
        return returner;
    }
    public void SetUp(float _total, Color _color, Texture2D _tex )
    {
        this.total = _total;
        this.color = _color;
        this.tex = _tex;
        // The Unity object check skips starting Run when this component or its object has been
        // destroyed.
        if (this && gameObject)
        {
            gameObject.SetActive(true);
            StartCoroutine(Run());
        }
    }
    public void SetUp(float _total, Color _color, ComicPtn _code)
    {
        this.total = _total;
        this.color = _color;
        // Each ComicPtn maps to a fixed slot, so comicptns needs at least six entries; a code
        // outside these cases keeps the current texture.
        switch (_code)
        {
            case ComicPtn.Hit:
                this.tex = comicptns[0];
                break;
            case ComicPtn.Slash:
                this.tex = comicptns[1];
                break;
            case ComicPtn.SlashUp:
                this.tex = comicptns[2];
                break;
            case ComicPtn.Fire:
                this.tex = comicptns[3];
                break;
            case ComicPtn.Thunder:
                this.tex = comicptns[4];
                break;
            case ComicPtn.Thrust:
                this.tex = comicptns[5];
                break;
        }
        if (this && gameObject)
        {
            gameObject.SetActive(true);
            StartCoroutine(Run());
        }
    }
    public void BillWork()
    {
        // Copies only the camera's pitch and yaw, keeping the mark's own roll; Run repeats this
        // every frame.
        Vector3 angles = transform.eulerAngles;
        angles.x = Camera.main.transform.eulerAngles.x;
        angles.y = Camera.main.transform.eulerAngles.y;
        transform.eulerAngles = angles;
    }
    Vector3 KScale
    {
        get
        {
            // Texture size over 256, scaled by vscale: a 512 by 256 texture with vscale of one
            // gives 2 by 1 by 1.
            return Vector3.Scale(new Vector3(tex.width, tex.height, 1f) / 256f, vscale);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        if (autoRun)
        {
            StartCoroutine(Run());
            return;
        }
        if (org)
        {
            src = this;
            gameObject.SetActive(false);
            return;
        }
    }
    IEnumerator Run()
    {
        _block = new MaterialPropertyBlock();
        _block.SetColor("_Color", color);
        _block.SetTexture("_MainTex", tex);
        myRenderer.SetPropertyBlock(_block);

        float ratio = 0f;
        while (ratio < 1f)
        {
            // With stl the phase sweeps from 0 to 1; otherwise it runs from -1 to 1.
            if (stl)
            {
                _block.SetFloat("_Phase", ratio);
            }
            else
            {
                _block.SetFloat("_Phase", ratio*2f-1f);
            }
            Vector3 angles = transform.eulerAngles;
            angles.x = Camera.main.transform.eulerAngles.x;
            angles.y = Camera.main.transform.eulerAngles.y;
            transform.eulerAngles = angles;
            myRenderer.SetPropertyBlock(_block);
            yield return null;
            // One full sweep takes total seconds; a total of zero makes the ratio infinite after
            // the first frame and ends the effect at once.
            ratio += Time.deltaTime / total;
        }
        // Sends the end phase of 1, which the loop itself never reaches.
        _block.SetFloat("_Phase",1);
        myRenderer.SetPropertyBlock(_block);
        Destroy(gameObject);
    }
}
