/*
 * Runs the deck editing scene. Start lays out every usable copy of the current class's cards as a
 * two-row scrolling pool sorted by cost, then selects the copies listed in the saved JSON of
 * DeckTop.nowDeckObj. Update counts the selected cards per cost into the static ofs array, which
 * each DeckCarder uses for its slot, and shows the total against 40. Decider saves the selected
 * card ids to that record and Deleter marks it deleted, each through NCMB; both clear
 * NCMBStatics.deckList and return to DeckTop on success.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using NCMB;
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections;

public class DeckManager : MonoBehaviour
{
    [SerializeField] private Transform tefudaBase;
    [SerializeField] private CardLister clib;
    [SerializeField] private TextMesh costnumber;
    [SerializeField] private DeckCarder objer;
    /// <summary>
    /// Scroll offset where the first card of each cost starts, filled in Start and used by
    /// JumpCost.
    /// </summary>
    float[] costerx=new float[10];
    List<DeckCarder> deck=new List<DeckCarder>();
    [SerializeField]private TextMesh maisu;
    /// <summary>
    /// Per-cost count of selected cards, cleared and rebuilt every frame.
    /// </summary>
    public static int[] ofs=new int[9];
    float pressScrollX;
    float scrollX;
    public void JumpCost(TextMesh kore){
        Sound2.PlaySE("decide",true);
        // The label must parse to an integer inside costerx's range.
        int cost =int.Parse(kore.text);
        scrollX=costerx[cost];
    }
    bool deleter;
    public void Deleter(){
        // The first click only arms and warns; a second click confirms, and DeleterNone disarms.
        if(deleter){
            Sound2.PlaySE("bomber1",true);
            var nowDeckObj=DeckTop.nowDeckObj;
            nowDeckObj["deleted"]=true;
            Sound2.PlaySE("gc3",true);
            // Cleared so DeckTop fetches the list again.
            NCMBStatics.deckList=null;
            nowDeckObj.SaveAsync((NCMB.NCMBException e) => {
                if(e!=null){
                    Sound2.PlaySE("back",true);
                    return;
                }
                SceneManager.LoadScene("DeckTop");
            });
        }
        else{
            Sound2.PlaySE("alarm",true);
            deleter=true;
            Explainer.TextS="デッキを削除してしまいますか？\n（もう一度クリックで確定）";
        }
    }
    public void DeleterNone(){
        deleter=false;
    }
    public void Decider(){
        var libs=NCMBStatics.cardLib;
        List<string> strs=new List<string>();
        // Each selected card adds the id of its first library entry with a matching code; a card
        // with no entry adds nothing, so the saved list can be shorter than the count.
        foreach(var v in from t in deck where t.selected select t){
            if(libs.Count(t=>t["code"].ToString()==v.myinfo.name)>0){
                strs.Add(libs.Where(t=>t["code"].ToString()==v.myinfo.name).First().ObjectId.ToString());
            }
        }
        string jsons=JsonMapper.ToJson(strs.ToArray());
        // nowcount is the total from the last Update, including cards without a library entry.
        if(nowcount!=40){
            Explainer.TextS="デッキが40枚ではありません。";
            Sound2.PlaySE("back",true);
            return;
        }
        var currentDeckObj=DeckTop.nowDeckObj;
        currentDeckObj["data"]=jsons;
        Sound2.PlaySE("gc3",true);
        NCMBStatics.deckList=null;
        currentDeckObj.SaveAsync((NCMB.NCMBException e) => {
            if(e!=null){
                Sound2.PlaySE("back",true);
                return;
            }
            SceneManager.LoadScene("DeckTop");
        });
    }
    public void Canceler(){
        Sound2.PlaySE("back",true);
        SceneManager.LoadScene("DeckTop");
    }
    IEnumerator Start()
    {
        v2ok=false;
        if(CZMenu.myobj!=null){
            Debug.Log("exp:"+NCMBStatics.GetInt(CZMenu.myobj,"exp",0));
            // Cards of Version.V2 are offered only when the player's exp is at least 5000; without
            // CZMenu.myobj they stay hidden.
            if(NCMBStatics.GetInt(CZMenu.myobj,"exp",0)>=5000){
                v2ok=true;
            }
        }
        string json=DeckTop.nowDeckObj["data"].ToString();
        for(int j=0;j<8;j++){
            var go=Instantiate(costnumber);
            go.text=(j+1).ToString();
            go.transform.SetParent(costnumber.transform.parent);
            go.transform.localPosition=Vector3.down*j*1.75f;
        }
        costnumber.gameObject.SetActive(false);
        var cls=clib.DemandAll(ClassSelector.classNum);
        int n=0;
        // Waits for the card library to load, since library ids are matched below.
        yield return new WaitWhile(()=>NCMBStatics.cardLib==null);
        var libs=NCMBStatics.cardLib;
        foreach(var v in cls){
            // Four copies per card, one for Ruler or Zended rarity; kari cards, Token and Secret
            // cards and locked V2 cards are skipped.
            int p=4;
            if(v.kari)continue;
            if(!v2ok && v.version==Version.V2)continue;
            if(v.rarity==Rarity.Ruler || v.rarity==Rarity.Zended)p=1;
            if(v.rarity==Rarity.Token || v.rarity==Rarity.Secret)continue;
            for(int i=0;i<p;i++){
                var tf=MakeCard(v);
                tf.transform.SetParent(tefudaBase);
                tf.transform.localPosition=new Vector3(n/2*2.25f*0.8f,n%2*-3.5f*0.8f-1,0);
                tf.basepos=tf.transform.localPosition;
                if(libs.Count(t=>t["code"].ToString()==tf.myinfo.name)>0){
                    tf.libId=libs.Where(t=>t["code"].ToString()==tf.myinfo.name).First().ObjectId.ToString();
                }
                deck.Add(tf);
                n++;
            }
        }
        // OrderBy is stable, so cards of equal cost keep the class's order.
        deck=deck.OrderBy(t=>t.myinfo.cost).ToList();
        n=0;
        int cost=0;
        foreach(var c in deck){
            if(cost!=c.myinfo.cost){
                cost=c.myinfo.cost;
                // Records the column where each cost starts: the first cost-3 card at n=10 is in
                // column 5, giving -9.
                costerx[cost]=-(n/2)*2.25f*0.8f;
            }

            c.transform.localPosition=new Vector3(n/2*2.25f*0.8f-0.5f,n%2*-3.5f*0.8f-1,0);
            c.basepos=c.transform.localPosition;
            n++;
        }
        // Furthest left scroll: with 100 cards, 50 columns give -90 + 11.5 = -78.5.
        scrollMin=-((n+1)/2)*2.25f*0.8f+8f+3.5f;
        foreach(var em in JsonMapper.ToObject<string[]>(json)){
            foreach(var c in deck){
                // Each saved id selects one unselected copy, so an id listed twice selects two
                // copies and an id with no copy left is ignored.
                if(!c.selected && c.libId==em){
                    c.selected=true;
                    break;
                }
            }
        }
    }
    bool dragging;
    private void Update(){
        // Dragging is relative to the scroll at press time, at 25 screen pixels per unit.
        if(dragging)scrollX=pressScrollX+(Input.mousePosition-pressPos).x/25;
        for(int i=0;i<9;i++){
            ofs[i]=0;
        }
        int count=0;
        foreach(var c in deck){
            if(c.selected){
                count++;
                // knum is the card's position among selected cards of the same cost, in list
                // order.
                c.knum=ofs[c.myinfo.cost];
                ofs[c.myinfo.cost]++;
            }
        }
        nowcount=count;
        maisu.text=count.ToString()+"/40";
        // Bluish under 40, white at exactly 40, reddish above.
        if(count<40)maisu.color=new Color(0.5f,0.5f,1f);
        else if(count==40)maisu.color=new Color(1f,1f,1f);
        else maisu.color=new Color(1f,0.5f,0.5f);
        // Clamped between scrollMin and 0, then the pool eases toward it.
        scrollX=Mathf.Clamp(scrollX,scrollMin,0);
        tefudaBase.localPosition=Vector3.Lerp(tefudaBase.localPosition,Vector3.right*scrollX,Time.deltaTime*5);
    }
    
    int nowcount;
    private void OnMouseUp(){
        dragging=false;
    }
    Vector3 pressPos;
    private void OnMouseDown(){
        pressPos=Input.mousePosition;
        dragging=true;
        pressScrollX=scrollX;
    }
    float scrollMin;
    public DeckCarder MakeCard(CardBase obje){
        DeckCarder go=Instantiate(objer);
        go.gameObject.SetActive(true);
        go.SetStatus(obje);
        return go;
    }
    bool v2ok;
}
