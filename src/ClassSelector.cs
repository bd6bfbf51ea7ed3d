/*
 * Builds six class buttons from a template, highlights the one matching the static classNum every
 * frame, shows a description while a button is hovered and stores the clicked button's index in
 * classNum. EnterClass and SelectClass find that index by comparing the passed Image with each
 * clone's Image.
 */
using NCMB;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ClassSelector : MonoBehaviour
{
    /// <summary>
    /// Static, so the chosen class survives scene loads; 0 to 5 in the same order as the buttons
    /// and descriptions.
    /// </summary>
    public static int classNum=0;
    [SerializeField]private GameObject btnSrc;
    [SerializeField]private Sprite[] classesbase;
    GameObject[] btns;
    [SerializeField]private Text classexpl;
    private void Awake(){
        btns=new GameObject[6];
        for(int i =0;i<6;i++){
            btns[i]=Instantiate(btnSrc);
            btns[i].transform.SetParent(btnSrc.transform.parent);
            btns[i].gameObject.SetActive(true);
            // x is (i*2-5)*48, which spaces the buttons 96 apart around zero: i=0 gives -240 and
            // i=5 gives 240. Because i stays below 6 here, y is 0 for every button.
            btns[i].transform.localPosition=new Vector3((i%6*2-5)*48,i==6?-96:0,0);
            btns[i].GetComponent<Image>().sprite=classesbase[i];
        }
    }
    private void Update()
    {
        for(int i=0;i<6;i++){
            btns[i].GetComponent<Image>().color=classNum==i?Color.white:Color.gray;
        }
    }
    public void HideClass(){
        classexpl.text="";
    }
    /// <summary>
    /// An Image that is not one of the buttons matches nothing and leaves the text unchanged.
    /// </summary>
    public void EnterClass(Image kore){
        string[] texes=new string[]{
            "≪主体者≫スティグマ\n　シンプルに殴り合いに強い\n　初心者おすすめクラス。",
            "≪狂言者≫エンアイスク\n　妨害などに特化したクラス。\n　中～上級者向け。",
            "≪創造者≫ズヌ\n　軍隊を構築して盤面を支配するクラス。",
            "≪調律者≫リコリタ\n　横並べからの強化で勝ち抜くクラス。",
            "≪変幻者≫トゥレ\n　トラップや変則カードで\n　相手を翻弄する。上級者向け。",
            "≪越境者≫モールド\n　インスタンスの破壊などを\n　トリガーにするクラス。"
        };
        for(int i=0;i<6;i++){
            if(btns[i].GetComponent<Image>()==kore){
                classexpl.text=texes[i];
            }
        }
    }
    public void SelectClass(Image kore){
        for(int i=0;i<6;i++){
            if(btns[i].GetComponent<Image>()==kore){
                classNum=i;
                Sound2.PlaySE("select",true);
            }
        }
    }
}
