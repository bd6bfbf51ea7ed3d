/*
 * Curling strip of 25 vertex pairs that runs leftward and turns evenly through lg1 along its
 * length. Each frame it also reports joint 18's position in sentan.
 */
using UnityEngine;

public class TexAnlSlimeVert : TexAnlBase
{
	protected const int tate = 24;

	public float lg1;

	private float lg1r;

	private IIR1d lg1iir = new(0.1f);

	public Vector3 sentan;

	protected override void InitMeshEach()
	{
		vertices = new Vector3[50];
		uv = new Vector2[50];
		triangles = new int[144];
		for (int i = 0; i < tate; i++)
		{
			triangles[i * 6] = i * 2;
			triangles[i * 6 + 1] = i * 2 + 1;
			triangles[i * 6 + 2] = i * 2 + 2;
			triangles[i * 6 + 3] = i * 2 + 3;
			triangles[i * 6 + 4] = i * 2 + 2;
			triangles[i * 6 + 5] = i * 2 + 1;
		}
		for (int j = 0; j <= tate; j++)
		{
			float t = j * 1f / tate;
			// The two vertices in each pair share one u and take ymin and ymax as v.
			uv[j * 2] = new Vector2((1f - Mathf.Lerp(xmin, xmax, t)) / src.width, (float)ymin / src.height);
			uv[j * 2 + 1] = new Vector2((1f - Mathf.Lerp(xmin, xmax, t)) / src.width, (float)ymax / src.height);
		}
	}

	protected override void CalcMesh()
	{
		lg0r = lg0iir.Put(lg0);
		lg1r = lg1iir.Put(lg1);
		transform.localEulerAngles = (lg0r + motherrot) * Vector3.forward;
		Vector3 pos = Vector3.zero;
		for (int i = 0; i <= tate; i++)
		{
			// The angle grows linearly: lg1r 90 gives 3.75° per joint, up to 90° at joint 24.
			float angle = i * lg1r / 1f / tate;
			vertices[i * 2] = pos + Quaternion.AngleAxis(90f, Vector3.forward) * Quaternion.Euler(0f, 0f, angle) * Vector3.left * VY;
			vertices[i * 2 + 1] = pos - Quaternion.AngleAxis(90f, Vector3.forward) * Quaternion.Euler(0f, 0f, angle) * Vector3.left * VY;
			// sentan holds joint 18 in the grandparent's local space, so transform.parent.parent
			// must exist.
			if (i == 18)
			{
				sentan = transform.parent.parent.InverseTransformPoint(transform.TransformPoint(pos));
			}
			if (i != tate)
			{
				// Each step is 2VX/24, so the 24 steps add up to the box width 2VX.
				pos += Quaternion.Euler(0f, 0f, angle) * Vector3.left / tate * VX * 2f;
			}
		}
		m.vertices = vertices;
	}
}
