/*
 * Measures the opaque bounding box of a texture's first frame, builds a mesh sized to it, and
 * keeps the mesh and transform updated each frame. Make or Calcs runs AnalyseTex, which fills
 * xmin..ymax from a static per-texture cache or a pixel scan. It then runs InitMesh, where the
 * subclass's InitMeshEach allocates vertices, uv and triangles and CalcMesh fills the vertex
 * positions. MyUpdate does nothing until that setup has run. After that, an optional TexAnlCyrBase
 * parent moves this object (once CylCalc has recorded myPos), and then the vertices are rebuilt;
 * shader values go through one shared MaterialPropertyBlock.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TexAnlBase : MonoBehaviour
{
	/// <summary>
	/// Target z rotation in degrees that subclasses add to motherrot; lg0r holds what lg0iir.Put
	/// returns for it each frame.
	/// </summary>
	[HideInInspector]
	public float lg0 = 1f;

	protected IIR1d lg0iir = new(0.1f);

	[SerializeField]
	protected Texture2D src;

	[SerializeField]
	protected MeshFilter myFilter;

	[SerializeField]
	private MeshRenderer myRenderer;

	[SerializeField]
	private int order;

	[SerializeField]
	private TexAnlCyrBase cylCalcer;

	[SerializeField]
	private int mysplit = 1;

	[HideInInspector]
	public Vector3 myPos;

	[HideInInspector]
	public float motherrot;

	private bool calcready;

	protected float lg0r;

	protected const float basesize = 256f;

	protected int xmax;

	protected int xmin;

	protected int ymax;

	protected int ymin;

	protected Mesh m;

	protected Vector3[] vertices;

	protected Vector2[] uv;

	protected int[] triangles;

	private MaterialPropertyBlock _block;

	private CharaTex data;

	private bool setup;

	/// <summary>
	/// Boxes are keyed by texture alone and shared by every instance, so the box found with the
	/// first caller's split is reused by later callers of the same texture.
	/// </summary>
	private static Dictionary<Texture2D, MinMax> anlib = new();

	private class MinMax
	{
		public int xmin;

		public int xmax;

		public int ymin;

		public int ymax;
	}

	protected abstract void InitMeshEach();

	public void SetBox(GameObject _gm, float upp = 0.5f, bool noFix = false)
	{
		BoxCollider boxCollider = _gm.GetComponent<BoxCollider>();
		if (boxCollider == null)
		{
			boxCollider = _gm.AddComponent<BoxCollider>();
		}
		boxCollider.isTrigger = true;
		// Height is upp times src.height/512 plus CY; size is twice the half extents, with depth
		// half the width, all scaled by lossyScale.
		boxCollider.center = Vector3.Scale(transform.lossyScale, Vector3.up * (upp * src.height / 512f + CY));
		boxCollider.size = Vector3.Scale(transform.lossyScale, new Vector3(VX, VY, VX * 0.5f) * 2f);
		// With upp 2, a center above half the height is pulled down so the box reaches y 0 while
		// its top stays put: center.y 3 and size.y 4 give overflow 1, then center 2.5 and size 5,
		// spanning 0..5 instead of 1..5.
		if (boxCollider.center.y > boxCollider.size.y / 2f && upp == 2f && !noFix)
		{
			float overflow = boxCollider.center.y - boxCollider.size.y / 2f;
			boxCollider.center -= Vector3.up * overflow / 2f;
			boxCollider.size += Vector3.up * overflow / 2f * 2f;
		}
		// Shifts the parent so the box's horizontal center lands on the parent's origin; this
		// needs a parent.
		transform.parent.localPosition = -Vector3.right * CX;
	}

	/// <summary>
	/// Half extents at 256 px per unit, so the full mesh spans 128 px per unit: a 100 px wide box
	/// gives VX 0.39 and a quad 0.78 wide.
	/// </summary>
	protected float VX => (xmax - xmin) / basesize;

	protected float VY => (ymax - ymin) / basesize;

	/// <summary>
	/// Offset of the box center from the center of one frame (src.width/Split) or of the full
	/// height, at the same 128 px per unit.
	/// </summary>
	protected float CX => (xmax + xmin - src.width / Split) / basesize;

	protected float CY => (ymax + ymin - src.height) / basesize;

	protected virtual void CalcMesh()
	{
		transform.localEulerAngles = motherrot * Vector3.forward;
	}

	protected int Split
	{
		get
		{
			if (data != null)
			{
				return Mathf.Max(data.split, 1);
			}
			return mysplit;
		}
	}

	/// <summary>
	/// The parent placement runs before CalcMesh so the motherrot it sets is used in the same
	/// frame.
	/// </summary>
	public void MyUpdate()
	{
		if (setup && src != null)
		{
			CalcTransform();
			CalcMesh();
		}
	}

	public void CalcTransform()
	{
		if (cylCalcer != null && calcready)
		{
			cylCalcer.CalcPos(this);
		}
	}

	/// <summary>
	/// Records this object's position in the parent's strip coordinates; CalcTransform stays
	/// inactive until this has run.
	/// </summary>
	public void CylCalc()
	{
		if (cylCalcer != null)
		{
			myPos = cylCalcer.CalcChild(this);
			calcready = true;
		}
	}

	/// <summary>
	/// Null arguments keep the previous data or texture.
	/// </summary>
	public void Make(CharaTex _data, Texture2D _src = null)
	{
		if (_data != null)
		{
			data = _data;
		}
		if (_src != null)
		{
			src = _src;
		}
		if (src != null)
		{
			Calcs();
		}
	}

	public void Calcs()
	{
		if (src != null)
		{
			// AnalyseTex must run first, because InitMesh and every InitMeshEach read the box it
			// sets; reading material below gives this renderer its own material instance.
			AnalyseTex();
			InitMesh();
			if (myRenderer != null)
			{
				myRenderer.material.SetInt("_OffZ", order);
			}
			setup = true;
		}
	}

	/// <summary>
	/// Assumes _block already exists, as it does after AnalyseTex or any setter below.
	/// </summary>
	public void SetPattern(int a)
	{
		_block.SetFloat("_SplitNow", a);
		myRenderer.SetPropertyBlock(_block);
	}

	public void _Ender(float a)
	{
		// Each setter writes into the one shared block and reapplies it, so earlier values stay
		// set until AnalyseTex replaces the block.
		if (_block == null)
		{
			_block = new MaterialPropertyBlock();
		}
		_block.SetFloat("_Ender", a);
		myRenderer.SetPropertyBlock(_block);
	}

	public void _Phase(float a)
	{
		if (_block == null)
		{
			_block = new MaterialPropertyBlock();
		}
		_block.SetFloat("_Phase", a);
		myRenderer.SetPropertyBlock(_block);
	}

	public void Damage(bool a)
	{
		if (_block == null)
		{
			_block = new MaterialPropertyBlock();
		}
		_block.SetFloat("_Damage", a ? 1 : 0);
		myRenderer.SetPropertyBlock(_block);
	}

	public void Shine(bool a)
	{
		if (_block == null)
		{
			_block = new MaterialPropertyBlock();
		}
		_block.SetFloat("_Shine", a ? 1 : 0);
		myRenderer.SetPropertyBlock(_block);
	}

	private void AnalyseTex()
	{
		int split = 1;
		_block = new MaterialPropertyBlock();
		_block.SetTexture("_MainTex", src);
		if (data != null)
		{
			_block.SetFloat("_Split", Split);
			split = Split;
		}
		else
		{
			_block.SetFloat("_Split", Split);
			split = Split;
		}
		myRenderer.SetPropertyBlock(_block);
		if (anlib.ContainsKey(src))
		{
			xmax = anlib[src].xmax;
			ymax = anlib[src].ymax;
			xmin = anlib[src].xmin;
			ymin = anlib[src].ymin;
			return;
		}
		// The box starts inverted so the first opaque pixel sets all four bounds; a fully
		// transparent frame leaves it inverted, and it is still cached.
		xmax = 0;
		ymax = 0;
		xmin = src.width / split - 1;
		ymin = src.height - 1;
		Color32[] pixels = src.GetPixels32();
		for (int i = 0; i < src.height; i++)
		{
			// Only the first frame's columns are scanned; GetPixels32 rows run bottom to top, so i
			// counts from the bottom.
			for (int j = 0; j < src.width / split; j++)
			{
				if (pixels[i * src.width + j].a > 0)
				{
					xmax = Mathf.Max(xmax, j);
					xmin = Mathf.Min(xmin, j);
					ymax = Mathf.Max(ymax, i);
					ymin = Mathf.Min(ymin, i);
				}
			}
		}
		// The max bounds become exclusive: opaque columns 10..99 give xmin 10 and xmax 100, a
		// width of 90.
		xmax++;
		ymax++;
		anlib.Add(src, new MinMax
		{
			xmax = xmax,
			xmin = xmin,
			ymax = ymax,
			ymin = ymin
		});
	}

	private void InitMesh()
	{
		InitMeshEach();
		if (m != null)
		{
			// Destroys the previous mesh before a new one replaces it.
			Destroy(m);
		}
		m = new Mesh();
		// CalcMesh assigns m.vertices before uv and triangles, because Unity needs them to match
		// and index the vertex array.
		CalcMesh();
		m.uv = uv;
		m.triangles = triangles;
		myFilter.mesh = m;
	}
}
