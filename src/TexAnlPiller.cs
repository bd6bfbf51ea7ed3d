/*
 * Vertical bendable strip that hangs down from the box's top edge, with uv running top to bottom.
 * CalcMesh walks seven joints downward using the bends from TexAnlCyrBase. CalcPos walks the same
 * joints to place a child at its recorded strip coordinates.
 */
using UnityEngine;

public class TexAnlPiller : TexAnlCyrBase
{
	public override Vector3 CalcChild(TexAnlBase kore)
	{
		// x is measured in units of VX across the strip, and y is a fraction of the length 2VY
		// counted downward.
		Vector3 offset = kore.transform.localPosition - transform.localPosition;
		offset.x /= VX;
		offset.y /= -VY * 2f;
		return offset;
	}

	public override void CalcPos(TexAnlBase kore)
	{
		Vector3 joint = Vector3.zero;
		for (int i = 0; i <= 6; i++)
		{
			float angle = Adds(i) + motherrot;
			// The segment is chosen by myPos.y; values outside [0,1) use the last segment.
			if (i == 6 || (kore.myPos.y >= Lgs(i) && kore.myPos.y < Lgs(i + 1)))
			{
				Vector3 dir = Quaternion.Euler(0f, 0f, angle) * Vector3.down;
				// Within the segment the step is VY per unit of y, and the sideways part is VX per
				// unit of x.
				Vector3 offset = joint + dir * (kore.myPos.y - Lgs(i)) * VY + Quaternion.AngleAxis(-90f, Vector3.forward) * dir * kore.myPos.x * VX;
				kore.transform.localPosition = transform.localPosition + offset;
				kore.motherrot = angle;
				break;
			}
			joint += Quaternion.Euler(0f, 0f, angle) * Vector3.down * (Lgs(i + 1) - Lgs(i)) * VY * 2f * Lglen(i);
		}
	}

	protected override float Lgs(int index)
	{
		return new float[7] { 0f, 0.1f, 0.2f, 0.4f, 0.5f, 0.6f, 1f }[index];
	}

	protected override void PillerInit()
	{
		for (int i = 0; i <= 6; i++)
		{
			float t = Lgs(i);
			// v runs from ymax to ymin so joint 0 samples the top of the box.
			uv[i * 2] = new Vector2((float)xmin / src.width, Mathf.Lerp(ymax, ymin, t) / src.height);
			uv[i * 2 + 1] = new Vector2((float)xmax / src.width, Mathf.Lerp(ymax, ymin, t) / src.height);
		}
		// Pivot sits at the box's horizontal center and its top edge, raised by height/256.
		transform.localPosition = new Vector3((xmax + xmin - src.width) * 1f / basesize, (ymin + ymax - src.height) / basesize + VY + src.height * 1f / basesize, 0f);
	}

	protected override void CalcMesh()
	{
		CalcIIR();
		transform.localEulerAngles = (lg0r + motherrot) * Vector3.forward;
		Vector3 pos = Vector3.zero;
		for (int i = 0; i <= 6; i++)
		{
			float angle = Adds(i);
			// Pairs sit VX to either side, across the downward direction.
			vertices[i * 2] = pos - Quaternion.AngleAxis(90f, Vector3.forward) * Quaternion.Euler(0f, 0f, angle) * Vector3.down * VX;
			vertices[i * 2 + 1] = pos + Quaternion.AngleAxis(90f, Vector3.forward) * Quaternion.Euler(0f, 0f, angle) * Vector3.down * VX;
			if (i != 6)
			{
				// Segment lengths in the mesh are not multiplied by Lglen.
				pos += Quaternion.Euler(0f, 0f, angle) * Vector3.down * (Lgs(i + 1) - Lgs(i)) * VY * 2f;
			}
		}
		m.vertices = vertices;
	}
}
