using UnityEngine;


public class Tooth : MonoBehaviour
{
	[SerializeField]
	Vector3	look;
	[SerializeField]
	bool	tr;

	private void Start()
	{
		Vector3	brrrr	=transform.eulerAngles;
		Mesh		m		=new Mesh();
		Vector3[]	v		=new Vector3[13*13];
		Vector2[]	uv		=new Vector2[13*13];
		int[]		t		=new int[12*12*6];

		for (int i = 0; i <= 12; i++)
		{
			for (int j = 0; j <= 12; j++)
			{
				int	hito	=j*13+i;

				Vector3	vv	=Vector3.up*Mathf.Sqrt(3)/2;
				vv	=Quaternion.AngleAxis((i-6)*9.5f, new Vector3(1,0,1))*vv;
				vv	=Quaternion.AngleAxis((j-6)*6*(Mathf.Sin(i*15*Mathf.Deg2Rad)*0.9f+0.1f), new Vector3(1,0,-1))*vv;

				float	kiiiii	=(j-6)/6f*Mathf.Sin(i*15*Mathf.Deg2Rad);
				vv	*=1-kiiiii*kiiiii*kiiiii*kiiiii*0.25f;

				v[hito]	=vv;
				uv[hito]	=new Vector2(i/12f, (j-6)/12f*Mathf.Sin(i*15*Mathf.Deg2Rad)*0.8f+0.5f);
			}
		}
		for (int i = 0; i <	12;	i++)
		{
			for (int j = 0; j <	12;	j++)
			{
				int	hito	=(i*12+j)*6;

				t[hito+0]	=i*13+j;
				t[hito+1]	=i*13+j+1;
				t[hito+2]	=i*13+j+13;

				t[hito+3]	=i*13+j+13;
				t[hito+4]	=i*13+j+1;
				t[hito+5]	=i*13+j+14;
			}
		}

		m.vertices	=v;
		m.triangles	=t;
		m.RecalculateNormals();
		m.uv		=uv;

		GetComponent<MeshFilter>().mesh	=m;

		transform.eulerAngles	=brrrr;
	}
}
