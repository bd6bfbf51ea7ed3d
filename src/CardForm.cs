/*
 * Holds one enlarged CardViser preview. It is created on the first request as a child of this
 * object and shown or hidden through DispBig.
 */
using System.Collections; using System.Collections.Generic; using System.Linq; using UnityEngine;
public class CardForm:MonoBehaviour
{
 [SerializeField]CardViser objer;
 public static Transform Form=>self.transform; static CardForm self;
 public static CardViser DemandObj()=>Instantiate(self.objer);
 void Start() { self=this; }
 CardViser bigCard;
 /// <summary>
 /// SetParent keeps the world placement, so the preset position and scale are treated as world
 /// values.
 /// </summary>
 void MakeBig() { if(bigCard==null){ bigCard=Instantiate(self.objer); bigCard.transform.localPosition=new Vector3(0,0,-6); bigCard.transform.localScale=Vector3.one*2.5f/4; bigCard.gameObject.SetActive(false); bigCard.transform.SetParent(transform); } }
 public static void DemandBigCard(CardBase kore)
 { self.MakeBig(); if(kore==null){return;} self.bigCard.SetStatus(kore);}
 public static bool DispBig { set {  self.bigCard.gameObject.SetActive(value); } }
}
