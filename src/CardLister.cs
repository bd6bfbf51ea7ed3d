/*
 * Acts as the card catalogue. Awake gathers the CardBase components under seven parent transforms
 * (one shared set and six class sets) into separate arrays, plus one combined list in that order.
 * Other code looks cards up by GameObject name, builds CardObjer views from them, or draws
 * weighted random cards. SyncCardLib writes each card's name, code, class and rarity to the NCMB
 * CardLib class. The static calls go through self, which is set in Awake.
 */
using System.Collections; using System.Collections.Generic; using System.Linq; using UnityEngine; using NCMB;
public class CardLister:MonoBehaviour
{
 [SerializeField]CardObjer objer;
 List<CardBase>totallist;
 CardBase[]cardlist,stigmalist,nISqlist,zunuList,lycoritaList,treList,moldList;
 [SerializeField]Transform cms,sts,nis,zns,lys,trs,mos;
 static CardLister self;
 void Awake()
 {
  self=this;
  cardlist=cms.GetComponentsInChildren<CardBase>(); stigmalist=sts.GetComponentsInChildren<CardBase>(); nISqlist=nis.GetComponentsInChildren<CardBase>(); zunuList=zns.GetComponentsInChildren<CardBase>(); lycoritaList=lys.GetComponentsInChildren<CardBase>(); treList=trs.GetComponentsInChildren<CardBase>(); moldList=mos.GetComponentsInChildren<CardBase>();
  totallist=new List<CardBase>(); totallist.AddRange(cardlist); totallist.AddRange(stigmalist); totallist.AddRange(nISqlist); totallist.AddRange(zunuList); totallist.AddRange(lycoritaList); totallist.AddRange(treList); totallist.AddRange(moldList);
 }
 public List<CardBase> DemandAll(int i)
 {
  var cards=new List<CardBase>();
  if(i!=-1){ cards.AddRange(cardlist); }
  // -1 returns every card, 0 to 5 add one class set to the shared set, and any other value returns
  // the shared set alone.
  switch(i){ case -1: cards.AddRange(totallist);break;case 0: cards.AddRange(stigmalist);break; case 1: cards.AddRange(nISqlist);break;case 2: cards.AddRange(zunuList);break;case 3:cards.AddRange(lycoritaList);break;case 4: cards.AddRange(treList);break;case 5: cards.AddRange(moldList);break; }
  return cards;
 }
 void Start()
 {
  FindCardLib();
 }
 void FindCardLib()
 {
  var query=new NCMB.NCMBQuery<NCMBObject>("CardLib");
  query.Limit=1000;
  query.FindAsync((List<NCMBObject> r,NCMBException e2)=>{ });
 }
 IEnumerator SyncCardLib()
 {
  foreach(var h in totallist)
  {
   NCMBObject card=null;
   // Matches the stored code against the GameObject name; if nothing matches, a new CardLib row is
   // created.
   foreach(var g in NCMBStatics.cardLib) { if(g["code"].ToString()==h.name){ card=g; break; } }
   if(card==null) { card=new NCMBObject("CardLib"); }
   card["name"]=h.myname; card["code"]=h.name; card["class"]=h.transform.parent.name; card["rarity"]=h.rarity.ToString();
   card.SaveAsync((NCMBException e)=>{ if(e!=null)Debug.Log(e.Message); });
   yield return new WaitForSeconds(0.25f);
  }
 }
 public static CardObjer MakeCard(string code)=>MakeCard(Demand(code));
 public static CardObjer MakeCard(CardBase obje) { var card=Instantiate(self.objer); card.gameObject.SetActive(true); card.SetStatus(obje); return card; }
 /// <summary>
 /// First throws when no card has that name; with duplicate names, the earliest one in totallist
 /// order wins.
 /// </summary>
 public static CardBase Demand(string code)=>self.totallist.Where(t=>t.name==code).First();
 public static CardBase RandomDemand(int classnum)
 {
  // Indexed by cost, so cost must be between 0 and 8; cost 0 has weight 0 and is never drawn.
  int[]weights={0,3,4,4,3,2,2,1,1};
  var pool=new List<CardBase>();
  foreach(var g in self.cardlist.Where(t=>!t.kari&&t.rarity!=Rarity.Token)) { for(int i=0;i<weights[g.cost];i++) { pool.Add(g); } }
  // Class cards count double: a cost-2 shared card gets 4 pool entries and a cost-2 class card
  // gets 8. A classnum outside 0 to 5 draws from shared cards only.
  switch(classnum) {
   case 0:foreach(var g in self.stigmalist.Where(t=>!t.kari&&t.rarity!=Rarity.Token)) { for(int i=0;i<weights[g.cost]*2;i++) { pool.Add(g); } }break;
   case 1:foreach(var g in self.nISqlist.Where(t=>!t.kari&&t.rarity!=Rarity.Token)) { for(int i=0;i<weights[g.cost]*2;i++) { pool.Add(g); } }break;
   case 2:foreach(var g in self.zunuList.Where(t=>!t.kari&&t.rarity!=Rarity.Token)) { for(int i=0;i<weights[g.cost]*2;i++) { pool.Add(g); } }break;
   case 3:foreach(var g in self.lycoritaList.Where(t=>!t.kari&&t.rarity!=Rarity.Token)) { for(int i=0;i<weights[g.cost]*2;i++) { pool.Add(g); } }break;
   case 4:foreach(var g in self.treList.Where(t=>!t.kari&&t.rarity!=Rarity.Token)) { for(int i=0;i<weights[g.cost]*2;i++) { pool.Add(g); } }break;
   case 5:foreach(var g in self.moldList.Where(t=>!t.kari&&t.rarity!=Rarity.Token)) { for(int i=0;i<weights[g.cost]*2;i++) { pool.Add(g); } }break;
  }
  return pool[Random.Range(0,pool.Count)];
 }
}
