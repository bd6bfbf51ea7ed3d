/*
 * Builds a flat mesh whose vertices follow a set of scene transforms, so moving those transforms
 * deforms the shape. Start fills the vertex, UV and triangle arrays once. Each Update then
 * overwrites the vertex positions and triangle indices in place and assigns the mesh to the
 * filter.
 */
using UnityEngine;


public class MorphWorker : MonoBehaviour
{
	[SerializeField]
	private GameObject	hint;
	
	
	[SerializeField]
	private Transform[]	points;
	[SerializeField]
	private Vector3[]	tris;
	
	[SerializeField]
	private MeshFilter	myMesh;
	private Mesh		m;
	private int[]		triangles;
	private Vector3[]	vertices;
	private Vector2[]	uv;




	private void Start()
	{
		MakeMesh();
	}



	
	private void Update()
	{
		MorphMesh();
	}


	private void MakeMesh()
	{
		m	=new Mesh();
		
		vertices	=new Vector3[points.Length];
		uv			=new Vector2[points.Length];
		triangles	=new int[tris.Length*3];
		
		for (int i = 0; i < tris.Length; i++)
		{
			triangles[i*3+0]	=(int)tris[i].x;
			triangles[i*3+1]	=(int)tris[i].y;
			triangles[i*3+2]	=(int)tris[i].z;
		}
		
		for (int i = 0; i < points.Length; i++)
		{
			vertices[i]	=myMesh.transform.InverseTransformPoint(points[i].position);
			vertices[i].z	=0;
			// The UV is the flattened local position shifted by one half, so a point at local (0,
			// 0) samples the texture centre (0.5, 0.5); UVs are set only here and not refreshed by
			// MorphMesh.
			uv[i]	=new Vector2(vertices[i].x, vertices[i].y)+new Vector2(0.5f, 0.5f);
		}
		
		m.vertices	=vertices;
		m.uv		=uv;
		m.triangles	=triangles;
	}
	
	private void MorphMesh()
	{
		for (int i = 0; i < points.Length; i++)
		{
			// Points are taken into the filter's local space and flattened onto z = 0, as in
			// MakeMesh.
			vertices[i]	=myMesh.transform.InverseTransformPoint(points[i].position);
			vertices[i].z	=0;
		}
		
		for (int i = 0; i < tris.Length; i++)
		{
			triangles[i*3+0]	=(int)tris[i].x;
			triangles[i*3+1]	=(int)tris[i].y;
			triangles[i*3+2]	=(int)tris[i].z;
		}
		
		m.vertices	=vertices;
		m.triangles	=triangles;
		
		// The filter first receives this mesh here, in the first Update after Start.
		myMesh.mesh	=m;
	}
}
