using UnityEngine;

public class TexAnlCyr : TexAnlCyrBase
{
	public override Vector3 CalcChild(TexAnlBase kore)
	{
		Vector3 localPosition = kore.transform.localPosition - base.transform.localPosition;
		localPosition.x /= (0f - VX) * 2f;
		localPosition.y /= VY;
		return localPosition;
	}

	public override void CalcPos(TexAnlBase kore)
	{
		Vector3 vector = Vector3.zero;
		for (int i = 0; i <= 6; i++)
		{
			float num = Adds(i) + motherrot;
			if (i == 6 || (kore.myPos.x >= Lgs(i) && kore.myPos.x < Lgs(i + 1)))
			{
				Vector3 vector2 = Quaternion.Euler(0f, 0f, num) * Vector3.left;
				Vector3 localPosition = vector + vector2 * (kore.myPos.x - Lgs(i)) * VX * 2f + Quaternion.AngleAxis(-90f, Vector3.forward) * vector2 * kore.myPos.y * VY;
				kore.transform.localPosition = base.transform.localPosition + localPosition;
				kore.motherrot = num;
				break;
			}
			vector += Quaternion.Euler(0f, 0f, num) * Vector3.left * (Lgs(i + 1) - Lgs(i)) * VX * 2f * Lglen(i);
		}
	}

	protected override float Lgs(int num)
	{
		return new float[7] { 0f, 0.1f, 0.2f, 0.4f, 0.5f, 0.6f, 1f }[num];
	}

	protected override void PillerInit()
	{
		for (int i = 0; i <= 6; i++)
		{
			float num = Lgs(i);
			uv[i * 2] = new Vector2((float)Mathf.Lerp(xmax, xmin, num) / (float)src.width, (float)ymin / (float)src.height);
			uv[i * 2 + 1] = new Vector2((float)Mathf.Lerp(xmax, xmin, num) / (float)src.width, (float)ymax / (float)src.height);
		}
		base.transform.localPosition = new Vector3(((float)(xmax + xmin) - (float)src.width) / 256f + VX, ((float)(ymin + ymax) - (float)src.height) * 1f / 256f + (float)src.height * 1f / 256f, 0f);
	}

	protected override void CalcMesh()
	{
		CalcIIR();
		base.transform.localEulerAngles = (lg0r + motherrot) * Vector3.forward;
		Vector3 pos = Vector3.zero;
		for (int i = 0; i <= 6; i++)
		{
			float num = Adds(i);
			vertices[i * 2] = pos + Quaternion.AngleAxis(90f, Vector3.forward) * Quaternion.Euler(0f, 0f, num) * Vector3.left * VY;
			vertices[i * 2 + 1] = pos - Quaternion.AngleAxis(90f, Vector3.forward) * Quaternion.Euler(0f, 0f, num) * Vector3.left * VY;
			if (i != 6)
			{
				pos += Quaternion.Euler(0f, 0f, num) * Vector3.left * (Lgs(i + 1) - Lgs(i)) * VX * 2f * Lglen(i);
			}
		}
		m.vertices = vertices;
	}
}
