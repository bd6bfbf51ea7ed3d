/*
 * Draws a CardBase onto a card face. SetStatus fills in the name, cost, stats, size letter, base
 * colour, art and text. TotalWork plays a one-off reveal at the top or bottom of the screen and
 * then destroys the object.
 */
using System.Collections; using System.Collections.Generic; using System.Linq; using UnityEngine; using UnityEngine.UI; using TMPro;
public class CardViser:MonoBehaviour
{
 static CardViser self;
 [SerializeField]TextMesh size; [SerializeField]GameObject noshine; [SerializeField] TextMesh myname,cost,atk,speed,life; [SerializeField]SpriteRenderer maingaz; [SerializeField]TextMesh explain;
 [SerializeField]public SpriteRenderer shiner;
 [SerializeField]SpriteRenderer baser;
 [HideInInspector]public CardBase myinfo;
 void Start() { if(origin) { } }
 bool origin=true;
 public static CardViser DemandMe() { var viser=Instantiate(self); viser.gameObject.SetActive(true); viser.origin=false; return viser; }
 public void TotalWork(bool otherside) { gameObject.SetActive(true); transform.position=Vector3.up*7*(otherside?1:-1); transform.rotation=Camera.main.transform.rotation; StartCoroutine(FadeWorkCor(otherside)); }
 IEnumerator FadeWorkCor(bool otherside)
 {
  shiner.enabled=true;
  MyRX.Fader(0.5f,t=>{ transform.position=Vector3.Lerp(transform.position,Vector3.up*5*(otherside?1:-1),Time.deltaTime*5); });
  yield return new WaitForSeconds(0.35f);
  yield return MyRX.FadeCor(0.35f,t=>{ shiner.color=new Color(1,1,1,t); });
  noshine.SetActive(false);
  // Scale is (1+t)/4, so t of 0 gives 0.25 and t of 1 gives 0.5, while the shine fades out.
  yield return MyRX.FadeCor(0.2f,t=>{ transform.localScale=Vector3.one*(1+t*1)/4; shiner.color=new Color(1,1,1,1-t); });
  Destroy(gameObject);
 }
 public void SetStatus(CardBase obje)
 {
  myinfo=obje;
  myname.text=StateTexts.GuaDua(obje.myname+"");
  // Names of up to 6 characters get size 40, up to 8 get 32, and longer names get 24.
  myname.fontSize=myname.text.Length<=6?40:myname.text.Length<=8?32:24;
  cost.text=StateTexts.GuaDua(obje.cost+"");
  // Zended gets dark red, Secret or Ruler get purple, other method cards get green and the rest
  // get orange-brown; rarity is checked before method.
  if(baser!=null) { if(obje.rarity==Rarity.Zended) { baser.color=new Color(0.5f,0,0); }else if(obje.rarity==Rarity.Secret||obje.rarity==Rarity.Ruler) { baser.color=new Color(0.75f,0.35f,0.75f); } else if(obje.IsMethod) { baser.color=new Color(0.2f,0.7f,0.5f); }else { baser.color=new Color(168/255f,106/255f,0/255f); } }
  if(myinfo.IsMethod) { speed.text=""; atk.text=""; life.text=""; if(size!=null){size.text="";} }
  else { var cw=obje.GetComponent<CrashWorks>(); speed.text=StateTexts.GuaDua(cw.speed+""); atk.text=StateTexts.GuaDua(cw.atk+""); life.text=StateTexts.GuaDua(cw.maxhp+""); if(size!=null) { if(cw.size>=4){size.text="L";} else if(cw.size>=3){size.text="M";}else if(cw.size>=2){size.text="S";} } }
  maingaz.sprite=obje.mytex;
  explain.text=StateTexts.GuaDua(obje.describe);
  // Scales the art to a width of 7.68 units, so a sprite 3.2 wide gets a scale of 2.4.
  if(obje.mytex!=null) { maingaz.transform.localScale=Vector3.one*6.4f/obje.mytex.bounds.size.x*1.2f; }
 }
}
