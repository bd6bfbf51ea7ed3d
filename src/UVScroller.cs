/*
 * Replaces the mesh's UVs with a top-down planar projection at startup, then scrolls the main
 * texture vertically over time.
 */
using UnityEngine;

public class UVScroller:MonoBehaviour
{
	[SerializeField] private MeshRenderer myrend;
    void Start()
    {
        Mesh mesh=myrend.GetComponent<MeshFilter>().mesh;
        Vector2[] uvset=new Vector2[mesh.uv.Length];
        int num=mesh.uv.Length;
        for(int i=0;i<num;i++){
            Vector3 ed=mesh.vertices[i];
            // Local x and z become u and v, so height is ignored.
            uvset[i]=new Vector2(ed.x,ed.z);
        }
        mesh.uv=uvset;
        myrend.GetComponent<MeshFilter>().mesh=mesh;
    }
    void Update()
    {
        myrend.material.SetTextureOffset("_MainTex",new Vector2(0.5f,Time.time));
    }
}
