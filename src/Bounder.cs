/*
 * Shows short bar effects. The scene instance is hidden and kept as a template, and Demand clones
 * it at a given local position and scale.
 */
using System.Collections; using System.Collections.Generic; using System.Linq; using UnityEngine;
public class Bounder:MonoBehaviour
{
 static Bounder src;
 bool org=true;
 [SerializeField]Renderer myrend;
 public static Bounder Demand(Vector3 pos,float scale=1)
 { var bounder=Instantiate(src); bounder.transform.SetParent(src.transform.parent); bounder.transform.localPosition=pos; bounder.transform.localScale=Vector3.one*scale; bounder.gameObject.SetActive(true); bounder.org=false; return bounder; }
 IEnumerator Start()
 { if(org){ src=this; gameObject.SetActive(false); yield break; }
  var height=0f; for(float f=0;f<1;f+=Time.deltaTime/0.5f) { myrend.material.SetFloat("_Phase",f); height=Mathf.Lerp(height,10,Time.deltaTime*20); transform.localScale=new Vector3(0.5f,height,1); yield return null; }
  Destroy(gameObject);
 }
}
