using UnityEngine;

public class TexAnlSlime : TexAnlSlimeBase
{
	protected override void InitMeshEach()
	{
		vertices = new Vector3[26];
		uv = new Vector2[26];
		triangles = new int[72];
		for (int i = 0; i < 12; i++)
		{
			triangles[i * 6] = i * 2;
			triangles[i * 6 + 1] = i * 2 + 1;
			triangles[i * 6 + 2] = i * 2 + 2;
			triangles[i * 6 + 3] = i * 2 + 3;
			triangles[i * 6 + 4] = i * 2 + 2;
			triangles[i * 6 + 5] = i * 2 + 1;
		}
		for (int j = 0; j <= 12; j++)
		{
			float t = (float)j * 1f / 12f;
			uv[j * 2] = new Vector2((float)xmin / (float)src.width * (float)Split, (float)Mathf.Lerp(ymin, ymax, t) / (float)src.height);
			uv[j * 2 + 1] = new Vector2((float)xmax / (float)src.width * (float)Split, (float)Mathf.Lerp(ymin, ymax, t) / (float)src.height);
		}
		base.transform.localPosition = new Vector3((float)(xmax + xmin - src.width / Split) / 256f, ((float)(ymax + ymin) - (float)src.height) / 256f, 0f);
	}

	protected override void CalcMesh()
	{
		base.transform.localEulerAngles = motherrot * Vector3.forward;
		float num = (float)src.height / 256f;
		for (int i = 0; i <= 12; i++)
		{
			float num2 = (float)(12 - i) * ybi * (Mathf.Sin(Time.time * 2f) * 0.01f + 0.01f) + 1f;
			float num3 = ybi * (0f - Mathf.Cos(Time.time * 2f) * 0.01f + 0.01f) + 1f;
			Vector3 vector = Vector3.right * ykk * (float)i * (float)i / 12f / 12f;
			Vector3 vector2 = Vector3.down * Mathf.Abs(ykk) * (float)i * (float)i / 12f / 12f * 0.25f;
			vector *= 0.5f * VX;
			vector2 *= 0.5f * VY;
			vertices[i * 2] = new Vector3((0f - VX) * num2 * xbi, (Mathf.Lerp(0f - VY, VY, (float)i * 1f / 12f) + num) * num3 * ybi, 0f) + vector + vector2;
			vertices[i * 2 + 1] = new Vector3(VX * num2 * xbi, (Mathf.Lerp(0f - VY, VY, (float)i * 1f / 12f) + num) * num3 * ybi, 0f) + vector + vector2;
		}
		m.vertices = vertices;
	}
}
