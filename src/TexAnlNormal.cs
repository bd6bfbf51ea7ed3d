using UnityEngine;

public class TexAnlNormal : TexAnlBase
{
	private enum Anchor
	{
		Top = 0,
		Bottom = 1,
		Right = 2,
		Left = 3,
		Center = 4
	}

	[SerializeField]
	private Anchor anchor = Anchor.Center;

	protected void CalcIIR()
	{
		lg0r = lg0iir.Put(lg0);
	}

	protected override void InitMeshEach()
	{
		vertices = new Vector3[4];
		uv = new Vector2[4];
		triangles = new int[6] { 0, 1, 2, 3, 2, 1 };
		uv[0] = new Vector2((float)xmin / (float)src.width, (float)ymin / (float)src.height);
		uv[1] = new Vector2((float)xmax / (float)src.width, (float)ymin / (float)src.height);
		uv[2] = new Vector2((float)xmin / (float)src.width, (float)ymax / (float)src.height);
		uv[3] = new Vector2((float)xmax / (float)src.width, (float)ymax / (float)src.height);
		Vector3 zero = Vector3.zero;
		switch (anchor)
		{
		case Anchor.Bottom:
			zero = Vector3.down * VY;
			break;
		case Anchor.Top:
			zero = Vector3.up * VY;
			break;
		case Anchor.Left:
			zero = Vector3.left * VX;
			break;
		case Anchor.Right:
			zero = Vector3.right * VX;
			break;
		}
		zero += Vector3.up * (float)src.height / 256f;
		base.transform.localPosition = new Vector3((float)(xmax + xmin - src.width) / 256f, (float)(ymax + ymin - src.height) / 256f, 0f) + zero;
	}

	protected override void CalcMesh()
	{
		CalcIIR();
		base.transform.localEulerAngles = (lg0r + motherrot) * Vector3.forward;
		Vector3 zero = Vector3.zero;
		switch (anchor)
		{
		case Anchor.Bottom:
			zero = Vector3.down * VY;
			break;
		case Anchor.Top:
			zero = Vector3.up * VY;
			break;
		case Anchor.Left:
			zero = Vector3.left * VX;
			break;
		case Anchor.Right:
			zero = Vector3.right * VX;
			break;
		}
		vertices[0] = new Vector3(0f - VX, 0f - VY, 0f) - zero;
		vertices[1] = new Vector3(VX, 0f - VY, 0f) - zero;
		vertices[2] = new Vector3(0f - VX, VY, 0f) - zero;
		vertices[3] = new Vector3(VX, VY, 0f) - zero;
		m.vertices = vertices;
	}
}
