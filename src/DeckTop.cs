/*
 * Lists the player's decks as buttons, sixteen per page, and opens the Deck scene for the chosen
 * one or for a newly saved empty deck. The list comes from NCMBStatics.deckList, loaded through
 * NCMBStatics.LoadDeck when it is null. The chosen record reaches the Deck scene through the
 * static nowDeckObj; SelDeck sets ClassSelector.classNum from the record, and GoGo saves the
 * current classNum into the new one.
 */
using System.Collections.Generic;
using System.Linq;
using NCMB;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class DeckTop : MonoBehaviour
{
    [SerializeField]private Text pagetex;
    [SerializeField]private GameObject newLayer;

    [SerializeField]private Button deckerSrc;
    [SerializeField]private InputField namer;
    int page;
    int pagemax;
    public void ChangePage(int c){
        if(pagemax==0)return;
        // Adding pagemax keeps the result non-negative: page 0 with c=-1 and 3 pages gives
        // (0+3-1)%3 = 2.
        page=(page+pagemax+c)%pagemax;
        RePage();
    }
    private void RePage(){
        pagetex.text=(page+1).ToString()+"/"+pagemax.ToString();
        Sound2.PlaySE("cardse",true);
        for(int i=0;i<deckbtns.Length;i++){
            // Page p shows buttons 16p to 16p+15.
            deckbtns[i].gameObject.SetActive(i/16==page);
        }
    }
    Button[] deckbtns;
    private void MakeDeckBtns(){
        // Records owned by "common" are left out.
        var myDecks=NCMBStatics.deckList.Where(t=>t["ownerId"].ToString()!="common").ToList();
        result=myDecks;
        deckbtns=new Button[myDecks.Count];

        for(int j=0;j<myDecks.Count;j++){
            var go=Instantiate(deckerSrc);
            go.transform.SetParent(deckerSrc.transform.parent);
            go.transform.localScale=Vector3.one;
            // Two columns of eight per page: j=10 goes to column 256, row 2 at -160, and j=18
            // starts page 1 in column 0.
            go.transform.localPosition=new Vector3(j/8%2*256,-(j%8)*80,0);
            go.gameObject.SetActive(true);
            // The ObjectId is the button's name, which SelDeck matches on a click.
            go.name=myDecks[j].ObjectId.ToString();
            go.GetComponentInChildren<Text>().text=myDecks[j]["deckName"].ToString();
            deckbtns[j]=go;
        }
        // Integer division truncates, so 0 decks give 1 page and 17 decks give 2.
        pagemax=1+(myDecks.Count-1)/16;
        deckerSrc.gameObject.SetActive(false);
        RePage();
    }
    public static string nowDeckId;
    public static NCMBObject nowDeckObj;
    string mykey;
    private void Start()
    {
        mykey=UserNameUtil.MyKey;
        if(NCMBStatics.deckList!=null){
            MakeDeckBtns();
        }
        else NCMBStatics.LoadDeck(UserNameUtil.MyKey,MakeDeckBtns);
        Explainer.TextS="編集するデッキを選択してください。";
    }
    List<NCMBObject> result;
    public void SelDeck(Button kore){
        foreach(var v in result){
            if(v.ObjectId.ToString() == kore.name){
                nowDeckObj=v;
                Sound2.PlaySE("gc3",true);
                // The record's class is set before loading Deck, which requests that class's
                // cards.
                ClassSelector.classNum=int.Parse(v["classNum"].ToString());
                SceneManager.LoadScene("Deck");
            }
        }
    }
    public void GoTitle(){
        Sound2.PlaySE("back",true);
        SceneManager.LoadScene("CrashTitle");
    }
    public void NewBuild(){
        deckerSrc.transform.parent.gameObject.SetActive(false);
        newLayer.SetActive(true);
        Sound2.PlaySE("gc3",true);
    }
    public void GoGo(){
        if(namer.text.Length<=0){
            Sound2.PlaySE("back",true);
            return;
        }
        // Indexed by classNum, in the same order as ClassSelector's buttons.
        string[] classes=new string[]{"stigma","nISq","zunu","lyco","tre","mold"};
        var myData = new NCMBObject("Deck");
        myData["ownerId"]=mykey;
        // A new deck starts as an empty JSON array, which DeckManager reads on load.
        myData["data"]="[]";
        myData["deckName"]=namer.text;
        myData["classNum"]=ClassSelector.classNum;
        myData["className"]=classes[ClassSelector.classNum];
        Sound2.PlaySE("gc3",true);
        myData.SaveAsync(e=>{
            if(e!=null){
                Sound2.PlaySE("back",true);
                return;
            }
            nowDeckObj=myData;
            nowDeckId=myData.ObjectId;
            SceneManager.LoadScene("Deck");
        });
    }
}
