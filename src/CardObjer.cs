/*
 * A hand card that glows while it is the player's grabbed card. Clicking it opens the big preview
 * and tries to grab it, and holding the mouse for 0.6 s shows that preview until release.
 */
using System.Collections; using System.Collections.Generic; using System.Linq; using UnityEngine;
public class CardObjer:MonoBehaviour
{
 [SerializeField]CardViser viser; public static CardObjer viewcard;
 public void SetStatus(CardBase obje) { viser.SetStatus(obje); }
 public CardBase myinfo=>viser.myinfo;
 float dispcharge;
 void Update()
 {
  if(TotalManager.myplayer.nowgrabcard==this)
  { viser.shiner.enabled=true; viser.shiner.color=new Color(1,1,1,0.25f+Mathf.Sin(Time.time*Mathf.PI*2)*0.25f); } else { viser.shiner.enabled=false; }
  if(!Input.GetMouseButton(0)) { dispcharge=0; }
  // oncer limits the preview to once per press, and releasing clears flagger and hides the
  // preview.
  if(flagger) { if(Input.GetMouseButton(0)){ dispcharge+=Time.deltaTime; if(oncer&&dispcharge>0.6f) { CardForm.DispBig=dispcharge>0.6f; oncer=false; } } else { flagger=false; CardForm.DispBig=false; } } else { dispcharge=0;}
 }
 bool oncer,flagger;
 void OnMouseDown() {
  if(TotalManager.gameEnder) { return; }
  oncer=true;flagger=true; viewcard=this;
  CardForm.DemandBigCard(viser.myinfo);
  // With MaxMemory 0 the card is grabbed without a cost check; otherwise the grab is refused when
  // memory is below cost, or when Silent is active and the card is a method card.
  if(TotalManager.myplayer.MaxMemory==0) { TotalManager.myplayer.nowgrabcard=this; CrasherBase.RezCD("minishot"); return; }
  if(TotalManager.myplayer.Memory<viser.myinfo.cost || ( TotalManager.myplayer.CheckSuper(SuperField.Silent)&&viser.myinfo.IsMethod)) { Sound2.PlaySE("back"); return; }
  TotalManager.myplayer.nowgrabcard=this;
  CrasherBase.RezCD("select");
 }
}
