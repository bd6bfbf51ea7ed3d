/*
 * Pushes each CardBase under this object to the NCMB "CardLib" class, once cardLib has loaded,
 * updating the record whose "code" matches the card's object name or creating one.
 */
using System.Collections;
using System.Collections.Generic;
using NCMB;
using UnityEngine;
public class CardLibSync : MonoBehaviour
{
    IEnumerator Start()
    {
        NCMBStatics.GetLib();
        yield return new WaitWhile(()=>NCMBStatics.cardLib==null);
        var allcards=GetComponentsInChildren<CardBase>();
        foreach(var c in allcards){
            Debug.Log(c.myname);
            NCMBObject existing=null;
            // Linear search; the first record with a matching code is reused.
            foreach(var q in NCMBStatics.cardLib){
                if(q["code"].ToString()==c.name){
                    existing=q;break;
                }
            }
            if(existing==null){
                existing=new NCMBObject("CardLib");
            }
            existing["name"]=c.myname;
            existing["code"]=c.name;
            // The card's parent object name becomes its class.
            existing["class"]=c.transform.parent.name;
            existing["rarity"]=c.rarity.ToString();
            existing.SaveAsync(e=>{
                if(e!=null)Debug.Log(e.Message);
            });
            // Saves are spaced 0.25 seconds apart without waiting for each to finish.
            yield return new WaitForSeconds(0.25f);
        }
    }

}
