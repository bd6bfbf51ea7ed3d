using System.Collections; using System.Collections.Generic; using System.Linq; using UnityEngine;
public class Bounder:MonoBehaviour
{
 static Bounder src;
 bool org=true;
 [SerializeField]Renderer myrend;
 public static Bounder Demand(Vector3 pos,float scale=1)
 { var aa=Instantiate(src); aa.transform.SetParent(src.transform.parent); aa.transform.localPosition=pos; aa.transform.localScale=Vector3.one*scale; aa.gameObject.SetActive(true); aa.org=false; return aa; }
 IEnumerator Start()
 { if(org){ src=this; gameObject.SetActive(false); yield break; }
  var zz=0f; for(float f=0;f<1;f+=Time.deltaTime/0.5f) { myrend.material.SetFloat("_Phase",f); zz=Mathf.Lerp(zz,10,Time.deltaTime*20); transform.localScale=new Vector3(0.5f,zz,1); yield return null; }
  Destroy(gameObject);
 }
}
