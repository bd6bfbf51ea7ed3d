/*
 * Drives one card in the deck editor: a press shorter than 0.3 seconds toggles it in or out of the
 * deck, and a longer hold shows the enlarged card through CardForm. Each frame it blends between
 * its spot in the scrolling pool and a slot in the selected-deck grid, using the knum and per-cost
 * counts that DeckManager rebuilds every frame.
 */
using System.Linq;
using UnityEngine;
public class DeckCarder : MonoBehaviour
{
    [SerializeField]private CardViser viser;
    public void SetStatus(CardBase obje){
        viser.SetStatus(obje);
    }
    public CardBase myinfo=>viser.myinfo;
    public Vector3 basepos;
    public string libId;
    public bool selected;
    public int knum;
    float phase;
    Vector3 truepos;
    private void Update()
    {
        DispWork();
        phase=Mathf.Lerp(phase,selected?1:0,Time.deltaTime*10);
        // Cards of one cost share a width of 10: with 20 selected, spacing is 0.5.
        float spacing=Mathf.Min(1,10f/DeckManager.ofs[myinfo.cost]);
        var basePoint=transform.parent.TransformPoint(basepos);
        // Rows are by cost, 1.75 apart; columns by knum; the small z step keeps overlapping cards
        // apart.
        truepos=Vector3.Lerp(truepos,new Vector3(-4+knum*spacing,11.5f-myinfo.cost*1.75f-1,-knum*0.01f),Time.deltaTime*10);
        // phase eases toward 1 when selected, moving the card from its pool spot to its deck slot
        // and shrinking it from 0.8 to 0.6.
        transform.position=Vector3.Lerp(basePoint,truepos,phase);
        transform.localScale=Vector3.one*Mathf.Lerp(0.8f,0.6f,phase);
    }
    private void OnMouseUp(){
        // A hold longer than 0.3 seconds, used for the big card view, does not change the
        // selection.
        if(dispcharge<0.3f){
            selected=!selected;
            Sound2.PlaySE("select",true);
        }
    }
    bool flagger;
    bool disper;
    float dispcharge;
    private void OnMouseDown(){
        disper=true;
        CardForm.DemandBigCard(myinfo);
        flagger=true;
    }
    private void DispWork(){
        if(!Input.GetMouseButton(0))dispcharge=0;
        if(flagger){
            if(Input.GetMouseButton(0)){
                dispcharge+=Time.deltaTime;
                // The big view appears only after 0.3 seconds of holding, and the sound plays once
                // per press because disper is cleared.
                CardForm.DispBig=dispcharge>0.3f;
                if(dispcharge>0.3f && disper){
                    Sound2.PlaySE("cardse",true);
                    disper=false;
                }
            }
            else{
                flagger=false;
                CardForm.DispBig=false;
            }
        }else dispcharge=0;
    }
}
