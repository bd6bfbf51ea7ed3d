/*
 * Holds static caches around NCMB queries: the player's Names record, the card library, the menu
 * deck list and the CPU deck pool. Each query callback fills its field only when the response
 * arrives. Callers either pass a callback, as LoadDeck takes, or read the field later and allow
 * for null. GetBool, GetInt and GetString read record fields and fall back to a default.
 */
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
    /// <summary>
    /// Returns def when the key is missing or its text does not parse; for example "12a" gives def.
    /// </summary>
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
        // Queries at most once, after which the cached record is kept.
        if(myobj!=null){
            return;
        }
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("Names");
        query.Limit=1000;
        query.WhereEqualTo("objectId",myid);
        query.FindAsync((List<NCMBObject> r, NCMBException e) => {
			// An error or no match leaves myobj null.
			if(e!=null || r.Count<1)return;
			myobj=r[0];
		});
    }
    public static void GetLib(){
        if(cardLib!=null){
            return;
        }
        var query = new NCMBQuery<NCMBObject>("CardLib");
        query.Limit=1000;
        query.FindAsync((List<NCMBObject> r, NCMBException e) => {
			cardLib=r;
		});
    }
    public static void LoadDeck(string mykey,UnityAction kore){
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("Deck");
        query.Limit=1000;
        // Fetches the player's own decks plus the shared "common" ones, excluding those flagged
        // deleted.
        query.WhereContainedIn("ownerId",new string[]{mykey,"common"});
        query.WhereNotEqualTo("deleted",true);
        query.FindAsync((List<NCMBObject> r, NCMBException e) => {
            // On error the callback is skipped and deckList stays null, so the next menu visit
            // queries again.
            if(e!=null)return;
            deckList=r;
            kore.Invoke();
		});
    }
    public static void PickCpuDeck(){
        // After the first load, each pick is random from the cache with no query. On the first
        // call, cpuobj is set only when the response arrives.
        if(cpuDecks!=null){
            cpuobj=cpuDecks[UnityEngine.Random.Range(0,cpuDecks.Count)];
            return;
        }
        string mykey=UserNameUtil.MyKey;
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>("Deck");
        query.Limit=1000;
        query.WhereNotEqualTo("deleted",true);
        // Players with no record or a rating below 1000 get only "common" and "common_cpu" decks.
        // Otherwise no owner filter is applied.
        if(CZMenu.myobj==null || GetInt(CZMenu.myobj,"rating",0)<1000){
            query.WhereContainedIn("ownerId",new string[]{"common","common_cpu"});
        }
        query.FindAsync((List<NCMBObject> r, NCMBException e) => {
            // Needs at least one deck with data longer than four characters. Otherwise cpuDecks
            // stays null and the next call queries again.
            if(e!=null || !r.Any(t=>t["data"].ToString().Length>4))return;
            cpuDecks=r.Where(t=>t["data"].ToString().Length>4).ToList();
            cpuobj=cpuDecks[UnityEngine.Random.Range(0,cpuDecks.Count)];
        });
    }
}
