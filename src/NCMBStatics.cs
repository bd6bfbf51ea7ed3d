using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using NCMB;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;


/// <summary>
/// NCMBの処理をまとめたアクセッサクラス
/// </summary>

public static class NCMBStatics
{
    public static List<NCMBObject> deckList;
    public static NCMBObject myobj;
    public static List<NCMBObject> cardLib;
    public static NCMBObject cpuobj;
    private static List<NCMBObject> cpuDecks;
    public static bool GetBool(NCMBObject kore,string tag,bool def=false){
        bool ans;
        if(kore.ContainsKey(tag) && bool.TryParse(kore[tag].ToString(),out ans)){
            return ans;
        }
        return def;
    }
    public static int GetInt(NCMBObject kore,string tag,int def=0){
        int ans;
        if(kore.ContainsKey(tag) && int.TryParse(kore[tag].ToString(),out ans)){
            return ans;
        }
        return def;
    }
    public static string GetString(NCMBObject kore,string tag,string def=""){
        if(kore.ContainsKey(tag)){
            return kore[tag].ToString();
        }
        return def;
    }
    
    public static void GetNames(string myid){
        if(myobj!=null){
            return;
        }
        NCMBQuery<NCMBObject> query2 = new NCMBQuery<NCMBObject>("Names");
        query2.Limit=1000;
        query2.WhereEqualTo("objectId",myid);
        query2.FindAsync((List<NCMBObject> r, NCMBException e2) => {
			if(e2!=null || r.Count<1)return;
			myobj=r[0];
		});
    }
    public static void GetLib(){
        if(cardLib!=null){
            return;
        }
        var query = new NCMBQuery<NCMBObject>("CardLib");
        query.Limit=1000;
        query.FindAsync((List<NCMBObject> r, NCMBException e2) => {
			cardLib=r;
		});
    }
    public static void LoadDeck(string mykey,UnityAction kore){
        NCMBQuery<NCMBObject> query2 = new NCMBQuery<NCMBObject>("Deck");
        query2.Limit=1000;
        query2.WhereContainedIn("ownerId",new string[]{mykey,"common"});
        query2.WhereNotEqualTo("deleted",true);
        query2.FindAsync((List<NCMBObject> r, NCMBException e2) => {
            if(e2!=null)return;
            deckList=r;
            kore.Invoke();
		});
    }
    public static void PickCpuDeck(){
        if(cpuDecks!=null){
            cpuobj=cpuDecks[UnityEngine.Random.Range(0,cpuDecks.Count)];
            return;
        }
        string mykey=UserNameUtil.MyKey;
        NCMBQuery<NCMBObject> query2 = new NCMBQuery<NCMBObject>("Deck");
        query2.Limit=1000;
        query2.WhereNotEqualTo("deleted",true);
        if(CZMenu.myobj==null || GetInt(CZMenu.myobj,"rating",0)<1000){
            query2.WhereContainedIn("ownerId",new string[]{"common","common_cpu"});
        }
        query2.FindAsync((List<NCMBObject> r, NCMBException e2) => {
            if(e2!=null || !r.Any(t=>t["data"].ToString().Length>4))return;
            cpuDecks=r.Where(t=>t["data"].ToString().Length>4).ToList();
            cpuobj=cpuDecks[UnityEngine.Random.Range(0,cpuDecks.Count)];
        });
    }
}
