/*
 * Builds a slanted, jittered 24×4 vertex mesh for kore, then makes one separate three-vertex
 * MeshFilter for each of its triangles. Each piece is centered on its triangle and parked inactive
 * in korera. Fire moves this object to height y, hides src and activates every piece.
 */
using System.Collections.Generic;
using UnityEngine;

using Photon.Pun;
using UnityEngine.UI;
using Photon.Realtime;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;

public class superfilter : MonoBehaviour
{
	[SerializeField] private MeshFilter chip;
	
	[SerializeField] private MeshFilter kore;
	private float quaker=0;
	[SerializeField] private GameObject src;
	public void Fire(int y){
		transform.localPosition=Vector3.up*y;
		src.gameObject.SetActive(false);
		korera.ForEach(t=>t.gameObject.SetActive(true));
	}
    
	void Update(){
		Input.GetKeyDown(KeyCode.A);
	}
	private List<GameObject> korera=new List<GameObject>();
	void Start(){
		int x_size=24;
		int y_size=4;
		//頂点配列の宣言
		Vector3[] vertices_ = new Vector3[x_size*y_size];
		//UVマッピング用配列の宣言
		Vector2[] uv_ = new Vector2[x_size*y_size];
		// 23×3 = 69 quads, each split into two triangles of three indices, giving 414 entries.
		int[] triangles_ = new int[(x_size-1)*6*(y_size-1)];
		Color[] colors_ = new Color[x_size*y_size];
		Color[] colors2_ = {Color.red,Color.green,Color.blue};
		//頂点配列, UVマッピング, 色配列設計
		for(int i=0;i<x_size*y_size;i++){ 
			int x = i % x_size;
			int y = i / x_size;
			Vector3 varipos=Vector3.zero;
			// The top and bottom rows keep their y, and the two inner rows jitter by up to ±0.5.
			if(y!=y_size-1 && y!=0){
				varipos.y=Random.Range(-0.5f,0.5f);
			}
			// Each row shifts left by half a unit and is clamped to ±9, so edge columns collapse
			// onto the border. Only columns inside the clamp (|offset| < 8.9) jitter in x: x=0,
			// y=0 gives −9, which is unjittered.
			if(Mathf.Abs(x-y*0.5f-9f)<8.9f){
				varipos.x=Random.Range(-0.35f,0.35f);
			}
			vertices_[i] = new Vector3(Mathf.Clamp(x-y*0.5f-9f,-9f,9f),1.5f-y,0)+varipos;
			//仮の色は大体3色グラデ
			colors_[i] = colors2_[(i+y)%3];
		}
		//三角ポリゴンインデックス作成
		for(int y=0;y<y_size-1;y++){
			for(int x=0;x<x_size-1;x++){
				// Quad with corner v is split into (v, v+1, v+x_size+1) and (v+x_size+1, v+x_size,
				// v).
				triangles_[(y*(x_size-1)+x)*6+0]=x+y*x_size;
				triangles_[(y*(x_size-1)+x)*6+1]=x+y*x_size+1;
				triangles_[(y*(x_size-1)+x)*6+2]=x+y*x_size+x_size+1;

				triangles_[(y*(x_size-1)+x)*6+3]=x+y*x_size+x_size+1;
				triangles_[(y*(x_size-1)+x)*6+4]=x+y*x_size+x_size;
				triangles_[(y*(x_size-1)+x)*6+5]=x+y*x_size;
			}
		}
		//頂点, UVマップ, 色, 三角ポリゴンインデックス設計
		Mesh mesh=new Mesh();
		mesh.vertices=vertices_;
		mesh.uv = uv_;
		mesh.colors = colors_;
		mesh.triangles = triangles_;
		//Mesh更新
		kore.mesh = mesh;
		//こっからサブ
		for(int i=0;i<(x_size-1)*2*(y_size-1);i++){
			MeshFilter magon=Instantiate(chip);
			Mesh submesh=new Mesh();
			Vector3[] curverts=new Vector3[3];
			Color[] curcolors={Color.red,Color.green,Color.blue};
			// The winding is listed forward and reversed so both faces render.
			int[] curtriangle={0,1,2,0,2,1};
			for(int j=0;j<3;j++){
				curverts[j]=vertices_[triangles_[i*3+j]];
			}
			Vector3 center=(curverts[0]+curverts[1]+curverts[2])/3f;
			for(int j=0;j<3;j++){
				// Vertices are made relative to the centroid and the piece is placed at the
				// centroid, so it sits exactly where its triangle was and transforms act around
				// its own center.
				curverts[j]=curverts[j]-center;
			}
			submesh.vertices=curverts;
			submesh.colors=curcolors;
			submesh.triangles=curtriangle;
			magon.mesh=submesh;
			korera.Add(magon.gameObject);
			magon.transform.SetParent(transform);
			// Keeps the 138 clones out of the hierarchy view.
			magon.gameObject.hideFlags=HideFlags.HideInHierarchy;
			magon.transform.localScale=Vector3.one;
			magon.transform.localPosition=center;
		}
	}
}
