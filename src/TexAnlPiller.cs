using UnityEngine;

public class TexAnlPiller : TexAnlCyrBase
{
	public override Vector3 CalcChild(TexAnlBase kore)
	{
		Vector3 localPosition = kore.transform.localPosition - base.transform.localPosition;
		localPosition.x /= VX;
		localPosition.y /= (0f - VY) * 2f;
		return localPosition;
	}

	public override void CalcPos(TexAnlBase kore)
	{
		Vector3 vector = Vector3.zero;
		for (int i = 0; i <= 6; i++)
		{
			float num = Adds(i) + motherrot;
			if (i == 6 || (kore.myPos.y >= Lgs(i) && kore.myPos.y < Lgs(i + 1)))
			{
				Vector3 vector2 = Quaternion.Euler(0f, 0f, num) * Vector3.down;
				Vector3 localPosition = vector + vector2 * (kore.myPos.y - Lgs(i)) * VY + Quaternion.AngleAxis(-90f, Vector3.forward) * vector2 * kore.myPos.x * VX;
				kore.transform.localPosition = base.transform.localPosition + localPosition;
				kore.motherrot = num;
				break;
			}
			vector += Quaternion.Euler(0f, 0f, num) * Vector3.down * (Lgs(i + 1) - Lgs(i)) * VY * 2f * Lglen(i);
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
			uv[i * 2] = new Vector2((float)xmin / (float)src.width, (float)Mathf.Lerp(ymax, ymin, num) / (float)src.height);
			uv[i * 2 + 1] = new Vector2((float)xmax / (float)src.width, (float)Mathf.Lerp(ymax, ymin, num) / (float)src.height);
		}
		base.transform.localPosition = new Vector3(((float)(xmax + xmin) - (float)src.width) * 1f / 256f, ((float)(ymin + ymax) - (float)src.height) / 256f + VY + (float)src.height * 1f / 256f, 0f);
	}

	protected override void CalcMesh()
	{
		CalcIIR();
		base.transform.localEulerAngles = (lg0r + motherrot) * Vector3.forward;
		Vector3 pos = Vector3.zero;
		for (int i = 0; i <= 6; i++)
		{
			float num = Adds(i);
			vertices[i * 2] = pos - Quaternion.AngleAxis(90f, Vector3.forward) * Quaternion.Euler(0f, 0f, num) * Vector3.down * VX;
			vertices[i * 2 + 1] = pos + Quaternion.AngleAxis(90f, Vector3.forward) * Quaternion.Euler(0f, 0f, num) * Vector3.down * VX;
			if (i != 6)
			{
				pos += Quaternion.Euler(0f, 0f, num) * Vector3.down * (Lgs(i + 1) - Lgs(i)) * VY * 2f;
			}
		}
		m.vertices = vertices;
	}
}
