/*
 * Single quad sized to the texture's opaque box, pivoting at a chosen edge or at its center. It is
 * rotated each frame by the IIR1d output for lg0 plus motherrot. InitMeshEach sets uv and the
 * pivot once, and CalcMesh rebuilds the four corners.
 */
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
		// Triangles (0,1,2) and (3,2,1) split the quad, and uv maps its corners to the box.
		triangles = new int[6] { 0, 1, 2, 3, 2, 1 };
		uv[0] = new Vector2((float)xmin / src.width, (float)ymin / src.height);
		uv[1] = new Vector2((float)xmax / src.width, (float)ymin / src.height);
		uv[2] = new Vector2((float)xmin / src.width, (float)ymax / src.height);
		uv[3] = new Vector2((float)xmax / src.width, (float)ymax / src.height);
		Vector3 anchorOffset = Vector3.zero;
		switch (anchor)
		{
		case Anchor.Bottom:
			anchorOffset = Vector3.down * VY;
			break;
		case Anchor.Top:
			anchorOffset = Vector3.up * VY;
			break;
		case Anchor.Left:
			anchorOffset = Vector3.left * VX;
			break;
		case Anchor.Right:
			anchorOffset = Vector3.right * VX;
			break;
		}
		anchorOffset += Vector3.up * src.height / basesize;
		// The transform moves by the anchor offset while CalcMesh moves the vertices by minus
		// that, so the quad stays over the box. With Bottom, the vertices rise by VY and the pivot
		// drops by VY to the bottom edge; everything is also lifted by height/256.
		transform.localPosition = new Vector3((xmax + xmin - src.width) / basesize, (ymax + ymin - src.height) / basesize, 0f) + anchorOffset;
	}

	protected override void CalcMesh()
	{
		CalcIIR();
		transform.localEulerAngles = (lg0r + motherrot) * Vector3.forward;
		// This must match the offset in InitMeshEach, or the quad shifts away from the box.
		Vector3 anchorOffset = Vector3.zero;
		switch (anchor)
		{
		case Anchor.Bottom:
			anchorOffset = Vector3.down * VY;
			break;
		case Anchor.Top:
			anchorOffset = Vector3.up * VY;
			break;
		case Anchor.Left:
			anchorOffset = Vector3.left * VX;
			break;
		case Anchor.Right:
			anchorOffset = Vector3.right * VX;
			break;
		}
		// Corners span ±VX and ±VY around the pivot before the anchor shift.
		vertices[0] = new Vector3(-VX, -VY, 0f) - anchorOffset;
		vertices[1] = new Vector3(VX, -VY, 0f) - anchorOffset;
		vertices[2] = new Vector3(-VX, VY, 0f) - anchorOffset;
		vertices[3] = new Vector3(VX, VY, 0f) - anchorOffset;
		m.vertices = vertices;
	}
}
