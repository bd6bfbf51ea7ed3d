/*
 * Base for seven-joint strips (six quads) bent by lg1 and lg2 and stretched by lgh; CalcIIR passes
 * each of these through its own IIR1d on every CalcMesh.
 */
using UnityEngine;

public abstract class TexAnlCyrBase : TexAnlBase
{
	public float lg1;

	public float lg2;

	public float lgh = 1f;

	private float lg1r;

	private float lg2r;

	private float lghr = 1f;

	private IIR1d lg1iir = new(0.1f);

	private IIR1d lg2iir = new(0.1f);

	private IIR1d lghiir = new(0.1f);

	protected abstract float Lgs(int index);

	protected abstract void PillerInit();

	public virtual void CalcPos(TexAnlBase kore)
	{
	}

	public virtual Vector3 CalcChild(TexAnlBase kore)
	{
		return Vector3.zero;
	}

	/// <summary>
	/// Sets the targets only; CalcIIR picks them up at the next CalcMesh.
	/// </summary>
	public void Sets(float v1 = 0f, float v2 = 0f, float vh = 1f)
	{
		lg1 = v1;
		lg2 = v2;
		lgh = vh;
	}

	protected override void InitMeshEach()
	{
		vertices = new Vector3[14];
		uv = new Vector2[14];
		triangles = new int[36];
		for (int i = 0; i < 6; i++)
		{
			// Quad i joins pairs i and i+1 as triangles (2i, 2i+1, 2i+2) and (2i+3, 2i+2, 2i+1).
			triangles[i * 6] = i * 2;
			triangles[i * 6 + 1] = i * 2 + 1;
			triangles[i * 6 + 2] = i * 2 + 2;
			triangles[i * 6 + 3] = i * 2 + 3;
			triangles[i * 6 + 4] = i * 2 + 2;
			triangles[i * 6 + 5] = i * 2 + 1;
		}
		PillerInit();
	}

	protected void CalcIIR()
	{
		lg0r = lg0iir.Put(lg0);
		lg1r = lg1iir.Put(lg1);
		lg2r = lg2iir.Put(lg2);
		lghr = lghiir.Put(lgh);
	}

	/// <summary>
	/// Segments 0 to 3 span Lgs 0 to 0.5 in the subclasses and are scaled by lghr.
	/// </summary>
	protected virtual float Lglen(int i)
	{
		return i switch
		{
			0 => lghr, 
			1 => lghr, 
			2 => lghr, 
			3 => lghr, 
			4 => 1f, 
			5 => 1f, 
			_ => 1f, 
		};
	}

	/// <summary>
	/// Cumulative angle per joint, with each bend spread over two joints: lg1r 30 and lg2r 20 give
	/// 0, 15, 30, 30, 40, 50, 50.
	/// </summary>
	protected virtual float Adds(int i)
	{
		return i switch
		{
			0 => 0f, 
			1 => lg1r / 2f, 
			2 => lg1r, 
			3 => lg1r, 
			4 => lg1r + lg2r / 2f, 
			5 => lg1r + lg2r, 
			6 => lg1r + lg2r, 
			_ => 0f, 
		};
	}
}
