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
		for (int i = 0; i < 24; i++)
		{
			triangles[i * 6] = i * 2;
			triangles[i * 6 + 1] = i * 2 + 1;
			triangles[i * 6 + 2] = i * 2 + 2;
			triangles[i * 6 + 3] = i * 2 + 3;
			triangles[i * 6 + 4] = i * 2 + 2;
			triangles[i * 6 + 5] = i * 2 + 1;
		}
		for (int j = 0; j <= 24; j++)
		{
			float t = (float)j * 1f / 24f;
			uv[j * 2] = new Vector2((1f - Mathf.Lerp(xmin, xmax, t)) / (float)src.width, (float)ymin / (float)src.height);
			uv[j * 2 + 1] = new Vector2((1f - Mathf.Lerp(xmin, xmax, t)) / (float)src.width, (float)ymax / (float)src.height);
		}
	}

	protected override void CalcMesh()
	{
		lg0r = lg0iir.Put(lg0);
		lg1r = lg1iir.Put(lg1);
		base.transform.localEulerAngles = (lg0r + motherrot) * Vector3.forward;
		Vector3 pos = Vector3.zero;
		for (int i = 0; i <= 24; i++)
		{
			float num = (float)i * lg1r / 1f / 24f;
			vertices[i * 2] = pos + Quaternion.AngleAxis(90f, Vector3.forward) * Quaternion.Euler(0f, 0f, num) * Vector3.left * VY;
			vertices[i * 2 + 1] = pos - Quaternion.AngleAxis(90f, Vector3.forward) * Quaternion.Euler(0f, 0f, num) * Vector3.left * VY;
			if (i == 18)
			{
				sentan = base.transform.parent.parent.InverseTransformPoint(base.transform.TransformPoint(pos));
			}
			if (i != 24)
			{
				pos += Quaternion.Euler(0f, 0f, num) * Vector3.left / 24f * VX * 2f;
			}
		}
		m.vertices = vertices;
	}
}
