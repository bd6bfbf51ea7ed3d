/*
 * Drives the title menu. On Start it either shows the first-run name entry or restores the saved
 * key and name and opens the title layer, while a coroutine brings the Photon client into the
 * lobby. Deck records come from NCMBStatics.deckList, which is loaded once and then reused.
 * MakeDeckBtns clones one of two template buttons for each deck whose data is longer than four
 * characters, and shows them sixteen to a page. Lobby room-list updates track rooms marked as
 * started, which drives the watch button and the shine flag. Picking a deck stores it in static
 * fields before the CrashMain scene loads, and this only works once the client is in the lobby.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Photon.Pun;
using UnityEngine.UI;
using Photon.Realtime;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using NCMB;

public class CZMenu : MonoBehaviourPunCallbacks
{
	[SerializeField] private Text m_eventLog;
	public enum EEventType : byte // PhotonNetwork.RaiseEvent に指定する eventCode は、1～200 の範囲
	{
		Hello = 1,
	}
	public const byte MoveUnitsToTargetPositionEventCode = 1; // イベントコード（必要な種類だけ定義する）
	[SerializeField] private Image onliner;
	/// <summary>
	/// Toggled with the Q key in Update. Because it is static, it keeps its value across scene
	/// loads.
	/// </summary>
	static public bool hardmode=false;
	[SerializeField] private Image watchbutton;
	/// <summary>
	/// Static, so the login chat line is written once per run of the app and not on every return to
	/// this menu.
	/// </summary>
	static public bool firstdone=false;
	/// <summary>
	/// Holds the names of rooms whose "starting" property is "True". While it has any entries, the
	/// watch button is shown.
	/// </summary>
	private List<string> roomkanri = new List<string>();

	private void Awake()
	{
	}
	// 他プレイヤーの操作したイベント情報を受け取る
	private void OnEvent(EventData photonEvent)
	{
		if (photonEvent.Code == (byte)EEventType.Hello)
		{
			Debug.Log(((object[])photonEvent.CustomData)[0].ToString());
		}
	}
	// RaiseEvent メソッドで指定したクライアント同士で、 イベントデータを送ります。
	public void Hello()
	{
		// ReceiverGroup.All includes the sender, so the raising client also receives its own
		// event.
		RaiseEventOptions raiseEventOptions = new RaiseEventOptions { Receivers = ReceiverGroup.All };
		PhotonNetwork.RaiseEvent((byte)EEventType.Hello, "Hello!", raiseEventOptions, SendOptions.SendReliable);
	}
	public bool Shine{
		set{
			// Maps true to 1 and false to 0 on the _Shine int of the per-instance material copy
			// made in Start.
			onliner.material.SetInt("_Shine",value?1:0);
		}
	}
	
	static public string tweetmaster;
	[SerializeField] private GameObject initLayer;
	[SerializeField] private GameObject titleLayer;
	[SerializeField] private InputField myfield;
	[SerializeField] private InputField renameField;
	[SerializeField] private Button deckerSrc;
	[SerializeField] private Button deckerSrcCm;
	[SerializeField] private GameObject selLayer;
	[SerializeField] private GameObject renameLayer;
	[SerializeField] private InputField commentlayer;
	[SerializeField] private chattest chatter;
	[SerializeField] private Text username;
	static public string myid;
	static public string myname;
	public static NCMBObject myobj{get{return NCMBStatics.myobj;}}
	private List<NCMBObject> result;
	static public NCMBObject nowDeckObj;
	public void ChangePage(int c){
		// Guards the modulo below against zero, which is the value before any deck buttons are
		// built.
		if(pagemax==0){
			return;
		}
		// Adding pagemax keeps the sum non-negative when paging back: page 0, pagemax 3, c -1
		// gives (0+3-1)%3 = 2, the last page.
		page=(page+pagemax+c)%pagemax;
		RePage();
	}
	[SerializeField] private Text pagetex;
	private Button[] deckbtns;
	private int page;
	private int pagemax;
	private void RePage(){
		pagetex.text=(page+1).ToString()+"/"+pagemax.ToString();
		Sound2.PlaySE("cardse");
		for(int i=0;i<deckbtns.Length;i++){
			// Button i belongs to page i/16, so button 20 is shown only on the second page (index
			// 1).
			deckbtns[i].gameObject.SetActive(i/16==page);
		}
	}
	private IEnumerator CommonLoginMethod()
	{
		// Already in the lobby, for example after returning from another scene, so no reconnect is
		// needed.
		if(PhotonNetwork.NetworkClientState==ClientState.JoinedLobby){
			Debug.Log("mou join.");
			yield break;
		}
		PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion = "jp";
		// Only a fresh peer connects. A client still in a room leaves it and goes back to the
		// master server. Other states fall straight through to the waits below.
		if (PhotonNetwork.NetworkClientState == ClientState.PeerCreated)
		{
			PhotonNetwork.ConnectUsingSettings();
			if (PhotonNetwork.NickName == null || PhotonNetwork.NickName == "")
			{
				// Range with int bounds excludes the maximum, so the fallback nickname is between
				// 0 and 9999.
				PhotonNetwork.NickName = UnityEngine.Random.Range(0, 10000).ToString();
			}
		}
		else if(PhotonNetwork.InRoom)
		{
			PhotonNetwork.LeaveRoom();
		}
		// Polls once per frame with no timeout, so the coroutine keeps waiting if the state is
		// never reached.
		while (PhotonNetwork.NetworkClientState != ClientState.ConnectedToMasterServer)
		{
			yield return null;
		}
		PhotonNetwork.JoinLobby();
		while (PhotonNetwork.NetworkClientState != ClientState.JoinedLobby)
		{
			yield return null;
		}
	}
	public override void OnRoomListUpdate(List<RoomInfo> roomList)
	{
		// Reset on each update and set again if any room in this batch has a "starting" value
		// other than "True".
		Shine=false;
		foreach(RoomInfo info in roomList){
			bool running=false;
			// A room without the "starting" property counts as not running.
			if(info!=null && info.CustomProperties.ContainsKey("starting")){
				if(info.CustomProperties["starting"].ToString()=="True"){
					running=true;
				}else{
					Shine=true;
				}
			}
			// Keeps roomkanri equal to the set of running rooms: a listed room that stops running
			// is removed, and a newly running one is added.
			if(roomkanri.Contains(info.Name)){
				if(!running){
					roomkanri.Remove(info.Name);
				}
			}else{
				if(running){
					roomkanri.Add(info.Name);
				}
			}
		}
		watchbutton.gameObject.SetActive(roomkanri.Count>0);
	}
	public void Tweet(){
		tweetmaster="対戦希望中！";
		if(tweetmaster==null || tweetmaster.Length<0){
			return;
		}
		Sound2.PlaySE("clock");
		naichilab.UnityRoomTweet.Tweet("CrashZend",
		tweetmaster,
		"BeldeRo",
		"unityroom"
			);
	}
	public void BackMenu(){
		renameLayer.gameObject.SetActive(false);
		selLayer.gameObject.SetActive(false);
		titleLayer.gameObject.SetActive(true);
		Sound2.PlaySE("back");
	}
	 void Start() {
		FaderWork.Work(true);
		chattest.Vis=true;
		NCMBStatics.GetLib();
		
		// Copies the materials so that setting _Shine changes only these two images and not the
		// shared material asset.
		onliner.material=Instantiate(onliner.material);
		watchbutton.material=Instantiate(watchbutton.material);
		watchbutton.material.SetInt("_Shine",1);
		initLayer.gameObject.SetActive(false);
		titleLayer.gameObject.SetActive(false);
		string key=UserNameUtil.MyKey;
		// An empty saved key means no Names record was ever created, so the name entry layer is
		// shown.
		if(key==null || key==""){
			initLayer.gameObject.SetActive(true);
			titleLayer.gameObject.SetActive(false);
		}else{
			myid=key;
			myname=UserNameUtil.MyNamer;
			EnterTitle();
		}
		// The lobby connection starts whichever layer is shown.
		StartCoroutine(CommonLoginMethod());
	}
	public void ViewRank(){
		Sound2.PlaySE("back");
		Explainer.TextS="マダー";
	}
	
	private void EnterTitle() {
		initLayer.gameObject.SetActive(false);
		titleLayer.gameObject.SetActive(true);
		// GetNames returns at once if the Names record is already cached.
		LoadDeckButtons();
		NCMBStatics.GetNames(myid);
		if(!firstdone){
			firstdone=true;
			chattest.WriteLog("info",myname+"さんがログインしました。",true);
		}
	}
	
	private void MakeDeckBtns(){
		List<NCMBObject> rs=NCMBStatics.deckList;
		result = rs;
		int count=0;
		// The array is sized with the same filter used by the loop, so count fills it exactly.
		deckbtns=new Button[rs.Where(t=>t["data"].ToString().Length>4).Count()];
		// Decks owned by "common" sort first and use the deckerSrcCm template.
		foreach(NCMBObject kore in rs.Where(t=>t["data"].ToString().Length>4).OrderBy(t=>t["ownerId"].ToString()=="common"?0:1)){
			Button deckb=null;
			if(kore["ownerId"].ToString()=="common"){
				deckb = Instantiate(deckerSrcCm);
				deckb.transform.SetParent(deckerSrc.transform.parent);
				deckb.transform.localScale = Vector3.one;
				// Two columns of eight with rows 80 apart. For count 9: x = (9/8)%2*256 = 256 and
				// y = (-9%8)*80 = -80. Count 17 starts the first column again, on the next page.
				deckb.transform.localPosition = new Vector3((count/8)%2* 256, ((-count%8) *80), 0);
			}else{
				deckb = Instantiate(deckerSrc);
				deckb.transform.SetParent(deckerSrc.transform.parent);
				deckb.transform.localScale = Vector3.one;
				deckb.transform.localPosition = new Vector3((count/8)%2* 256, ((-count%8) *80), 0);
			}
			deckb.gameObject.SetActive(true);
			deckb.GetComponentInChildren<Text>().text=kore["deckName"].ToString();
			deckbtns[count++]=deckb;
		}
		// Page count rounded up: 17 buttons give 1+16/16 = 2. With zero buttons, (−1)/16 truncates
		// to 0, so there is 1 page.
		pagemax=1+(count-1)/16;
		deckerSrc.gameObject.SetActive(false);
		RePage();
	}
	private void LoadDeckButtons() {
		if(NCMBStatics.deckList==null){
			// The first visit loads asynchronously and builds the buttons in the callback. Later
			// visits reuse the cached list.
			NCMBStatics.LoadDeck(UserNameUtil.MyKey,MakeDeckBtns);
		}else{
			MakeDeckBtns();
		}
	}
	
	public void Rename(){
		// myobj is the Names record set by NCMBStatics.GetNames or DecideMyName. Until it arrives,
		// renaming does nothing.
		if (myobj == null){
			return;
		}
		string _myname=renameField.text;
		if(_myname.Length<1){
			Sound2.PlaySE("back");
			return;
		}
		myobj["name"] = _myname;
		// The local name, the label and PlayerPrefs change only after the server confirms the
		// save.
		myobj.SaveAsync((NCMBException e) =>{
			if (e != null){
				Sound2.PlaySE("back");
			}else{
				myname=_myname;
				username.text="User:"+myname;
				renameLayer.SetActive(false);
				titleLayer.SetActive(true);
				UserNameUtil.MyNamer=myname;
				Sound2.PlaySE("decide");
				Explainer.TextS="ユーザーネームを変更しました。";
				username.text="user:"+myname;
			}
		});
	}
	
	public void DecideMyName(){
		string _myname=myfield.text;
		if(_myname.Length<1){
			Sound2.PlaySE("back");
			return;
		}
		Sound2.PlaySE("clock");
		initLayer.gameObject.SetActive(false);
		// Creates the player's Names record with zero exp, gold and rating. Its server-assigned
		// ObjectId becomes the key that Start reads on later runs.
		NCMBObject myData = new NCMBObject("Names");
		myData["exp"] = 0;
		myData["gold"] = 0;
		myData["rating"] = 0;
		myData["name"] = _myname;
		myData.SaveAsync((NCMBException e) => {
			
			if (e != null){
				// On failure the entry layer is shown again so the player can retry.
				initLayer.gameObject.SetActive(true);
			}else{
				string objid = myData.ObjectId;
				myname=_myname;
				myid=objid;
				NCMBStatics.myobj=myData;
				UserNameUtil.MyNamer=myname;
				UserNameUtil.MyKey=objid;
				EnterTitle();
			}
		});
	}
	void Update(){
		if(Input.GetKeyDown(KeyCode.Q)){
			hardmode=!hardmode;
			Explainer.TextS=hardmode?"welcome to hard mode.":"ハードモード解除";
			Sound2.PlaySE(hardmode?"laugh":"back");
		}
		if(NCMBStatics.myobj!=null){
			// Refreshed every frame, so a rating change in the cached record shows at once.
			username.text="user:"+myname+"("+myobj["rating"].ToString()+")";
		}
	}
	public void GoRename(){
		Explainer.TextS="新しい名前を入力してください。";
		Sound2.PlaySE("gc3");
		titleLayer.SetActive(false);
		renameLayer.SetActive(true);
	}
	public void GoBuildDeck(){
		Sound2.PlaySE("gc3");
		// Leaving the lobby means CommonLoginMethod connects again when this menu starts next
		// time.
		PhotonNetwork.LeaveLobby();
		SceneManager.LoadScene("DeckTop");
	}
	public void GoSelDeck(bool tosingle){
		// Only records the mode and opens deck selection. SelDeck starts the match.
		TotalManager.singleMode=tosingle;
		Explainer.TextS="使用するデッキを選択してください。";
		Sound2.PlaySE("gc3");
		titleLayer.SetActive(false);
		selLayer.SetActive(true);
	}
	public void GoObserver(){
		Sound2.PlaySE("gc3");
		TotalManager.singleMode=false;
		TotalLobby.isWatching=true;
		FaderWork.Work(false);
		MyRX.Invoker(0.8f,()=>{SceneManager.LoadScene("CrashMain");});
	}
	
	public void SelDeck(Button kore){
		TotalLobby.isWatching=false;
		// Clicks are ignored until the lobby has been joined.
		if(PhotonNetwork.NetworkClientState!=ClientState.JoinedLobby){
			return;
		}
		foreach(NCMBObject deck in result){
			// Matches on the button label, not the record. If several decks share a name, each
			// match starts a load and the last one leaves its values in nowDeckObj.
			if(deck["deckName"].ToString()==kore.GetComponentInChildren<Text>().text){
				nowDeckObj=deck;
				// int.Parse throws if classNum is not integer text.
				ClassSelector.classNum=int.Parse(deck["classNum"].ToString());
				Sound2.PlaySE("gc3");
				FaderWork.Work(false);
				MyRX.Invoker(0.8f,()=>{SceneManager.LoadScene("CrashMain");});
			}
		}
	}
}
