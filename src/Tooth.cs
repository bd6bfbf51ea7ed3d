/*
 * Builds a curved patch of 13 by 13 vertices at start and assigns it to this object's MeshFilter.
 * The vertices lie near a sphere of radius √3/2 and are bent by two rotations each, and the UVs
 * pinch toward the ends.
 */
using UnityEngine;


public class Tooth : MonoBehaviour
{
	[SerializeField]
	Vector3	look;
	[SerializeField]
	bool	tr;

	private void Start()
	{
		Vector3	savedAngles	=transform.eulerAngles;
		Mesh		m		=new Mesh();
		Vector3[]	v		=new Vector3[13*13];
		Vector2[]	uv		=new Vector2[13*13];
		int[]		t		=new int[12*12*6];

		for (int i = 0; i <= 12; i++)
		{
			for (int j = 0; j <= 12; j++)
			{
				int	index	=j*13+i;

				Vector3	point	=Vector3.up*Mathf.Sqrt(3)/2;
				point	=Quaternion.AngleAxis((i-6)*9.5f, new Vector3(1,0,1))*point;
				// The sideways spread scales by sin(i * 15°) * 0.9 + 0.1, so it is full at i = 6
				// and a tenth at i = 0 and 12.
				point	=Quaternion.AngleAxis((j-6)*6*(Mathf.Sin(i*15*Mathf.Deg2Rad)*0.9f+0.1f), new Vector3(1,0,-1))*point;

				float	edge	=(j-6)/6f*Mathf.Sin(i*15*Mathf.Deg2Rad);
				// This shrinks the outer edges by up to 25%: at i = 6, j = 12, edge = 1 and the
				// point is scaled by 0.75, while the centre column j = 6 keeps full radius.
				point	*=1-edge*edge*edge*edge*0.25f;

				v[index]	=point;
				uv[index]	=new Vector2(i/12f, (j-6)/12f*Mathf.Sin(i*15*Mathf.Deg2Rad)*0.8f+0.5f);
			}
		}
		for (int i = 0; i <	12;	i++)
		{
			for (int j = 0; j <	12;	j++)
			{
				// Each of the 144 cells writes two triangles, six indices, filling all 864
				// entries.
				int	index	=(i*12+j)*6;

				t[index+0]	=i*13+j;
				t[index+1]	=i*13+j+1;
				t[index+2]	=i*13+j+13;

				t[index+3]	=i*13+j+13;
				t[index+4]	=i*13+j+1;
				t[index+5]	=i*13+j+14;
			}
		}

		m.vertices	=v;
		m.triangles	=t;
		m.RecalculateNormals();
		m.uv		=uv;

		GetComponent<MeshFilter>().mesh	=m;

		transform.eulerAngles	=savedAngles;
	}
}
