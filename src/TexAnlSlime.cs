/*
 * Slime body made of 13 rows of vertex pairs from bottom to top. It wobbles over Time.time, leans
 * by ykk and is scaled by xbi and ybi; InitMeshEach fixes uv and the pivot, and CalcMesh rebuilds
 * the rows.
 */
using UnityEngine;

public class TexAnlSlime : TexAnlSlimeBase
{
	protected override void InitMeshEach()
	{
		vertices = new Vector3[26];
		uv = new Vector2[26];
		triangles = new int[72];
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
			// u is divided by one frame's width, src.width/Split, rather than the whole texture's
			// width.
			uv[j * 2] = new Vector2((float)xmin / src.width * Split, Mathf.Lerp(ymin, ymax, t) / src.height);
			uv[j * 2 + 1] = new Vector2((float)xmax / src.width * Split, Mathf.Lerp(ymin, ymax, t) / src.height);
		}
		transform.localPosition = new Vector3((xmax + xmin - src.width / Split) / basesize, (ymax + ymin - src.height) / basesize, 0f);
	}

	protected override void CalcMesh()
	{
		transform.localEulerAngles = motherrot * Vector3.forward;
		float lift = src.height / basesize;
		for (int i = 0; i <= tate; i++)
		{
			// Widening grows toward the bottom and over time: with ybi 1 and a sine of 1, row 0
			// becomes 1.24 times wider while row 12 stays at 1.
			float widen = (tate - i) * ybi * (Mathf.Sin(Time.time * 2f) * 0.01f + 0.01f) + 1f;
			// Vertical stretch ranges from 1 to 1 + 0.02·ybi.
			float stretch = ybi * (-Mathf.Cos(Time.time * 2f) * 0.01f + 0.01f) + 1f;
			// Lean and sag grow with (i/12)²; at the top row the sideways shift is ykk·0.5·VX.
			Vector3 bend = Vector3.right * ykk * i * i / tate / tate;
			Vector3 sag = Vector3.down * Mathf.Abs(ykk) * i * i / tate / tate * 0.25f;
			bend *= 0.5f * VX;
			sag *= 0.5f * VY;
			// lift raises each row by height/256 before stretch and ybi apply, so the scaling
			// pulls away from the pivot.
			vertices[i * 2] = new Vector3(-VX * widen * xbi, (Mathf.Lerp(-VY, VY, i * 1f / tate) + lift) * stretch * ybi, 0f) + bend + sag;
			vertices[i * 2 + 1] = new Vector3(VX * widen * xbi, (Mathf.Lerp(-VY, VY, i * 1f / tate) + lift) * stretch * ybi, 0f) + bend + sag;
		}
		m.vertices = vertices;
	}
}
