/*
 * Runs one networked match from setup to result screen, and also handles spectators. InGame starts
 * one of two coroutines: TotalGameMethod for the first two actors, ObserverMethod for actors
 * numbered 3 and up. The match timing lives in room properties: the master client writes "oldTime"
 * and "startTime" for each phase, and every client reads them through PhaseTime and PhasingTime.
 * TurnCall, InitCall and EndCall are RPCs that keep all clients moving together. The locker,
 * doubled and doubleout fields are the state shared between the game loop and those RPCs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ExitGames.Client.Photon;
using LitJson;
using NCMB;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TotalManager : MonoBehaviourPunCallbacks
{
    [SerializeField] private Resulter resulter = default;
    /// <summary>
    /// Set by InitRPC-free paths only through the master loop and RPCs; reset by TurnCall so the
    /// master can end the next phase.
    /// </summary>
    [SerializeField] private InputField commentlayer = default;
    public static bool singleMode;
    [SerializeField] private CardLister clib = default; 
    [SerializeField] private GameObject preparer = default;
    [SerializeField] private TotalLobby lobby = default;
    [SerializeField] private Text phaser =default;
    [SerializeField] private GameObject gameLayer = default;
    [SerializeField] private MeshRenderer clock = default;
    public static PlayerManager myobj;
    /// <summary>
    /// True from the moment the master ends a phase until TurnCall arrives back through the server,
    /// so the same phase is never ended twice.
    /// </summary>
    bool locker;
    /// <summary>
    /// Keeps the DoublePhase extra trigger in ClockWork to one firing per phase; TurnCall clears
    /// it.
    /// </summary>
    bool doubled;

    Coroutine cor;
    PlayerManager enemyobj;

    [SerializeField] private superfilter s1;
    [SerializeField] private superfilter s2;
    static TotalManager self;

    /// <summary>
    /// True only during matchmaking and start-up (set before InitCall, cleared once the field is
    /// in), and while it is true ExitCall and ExitCall2 do nothing.
    /// </summary>
    bool mukouexit;

    public static PlayerManager myplayer
    {
        get { return myobj; }
    }
    PlayerManager enemyplayer
    {
        get { return enemyobj; }
    }

    /// <summary>
    /// Turns the stored deck record into card codes and also sets the player's DeckName. "data" is
    /// a JSON string array of card object ids; each id is looked up by a linear search of
    /// NCMBStatics.cardLib. Order and duplicates are kept, and ids with no match are skipped, so
    /// the list can be shorter than the deck.
    /// </summary>
    List<string> MakeDeckCard(PlayerManager koitu, NCMBObject srcobj)
    {
        string deck = srcobj["data"].ToString();
        koitu.DeckName = srcobj["deckName"].ToString();

        List<string> rets = new List<string>();
        foreach (var t in JsonMapper.ToObject<string[]>(deck))
        {
            foreach (var n in NCMBStatics.cardLib)
            {
                if (n.ObjectId == t)
                {
                    rets.Add(n["code"].ToString());
                    break;
                }
            }
        }
        return rets;
    }

    /// <summary>
    /// Seconds since the current phase deadline ("startTime", in server milliseconds). The value is
    /// negative while the phase is running and positive once the deadline has passed, which is what
    /// the master loop tests. Without a startTime it is 0.
    /// </summary>
    static public float PhaseTime
    {
        get
        {
            if (PhotonNetwork.CurrentRoom.CustomProperties["startTime"] is int startTime)
            {
                return Mathf.Max((PhotonNetwork.ServerTimestamp - startTime) / 1000.0f);
            }
            return 0;
        }
    }

    /// <summary>
    /// ゲーム中処理
    /// </summary>
    public void InGame()
    {
        gameEnder = false;
        gameLayer.SetActive(true);
        var spawnPos = new Vector3(0.0f, 0.0f, -8.0f);
        // Actors 3 and up only watch: they get no PlayerManager, and self is not assigned on this
        // path.
        if (PhotonNetwork.LocalPlayer.ActorNumber >= 3)
        {
            cor = StartCoroutine(ObserverMethod());
            return;
        }
        else
        {
            myobj = PhotonNetwork.Instantiate("Cannoner", spawnPos, Quaternion.identity).GetComponent<PlayerManager>();
        }
        if (singleMode)
        {
            preparer.gameObject.SetActive(false);
        }
        // Chat is shown only in online play.
        chattest.Vis = !singleMode;

        // FastCall reaches the RPC through this static, so it can send only after a player has
        // entered a game.
        self = this;
        cor = StartCoroutine(TotalGameMethod());
    }

    public static bool Observer
    {
        get
        {
            return PhotonNetwork.LocalPlayer.ActorNumber >= 3;
        }
    }


    /// <summary>
    /// Fraction of the current phase that has passed, found from the previous deadline "oldTime"
    /// and the current "startTime". For example, with oldTime 10000 and startTime 16000 the phase
    /// lasts 6 s; at server time 13000 it returns 3/6 = 0.5. It is 0 if either property is missing,
    /// and it passes 1 after the deadline.
    /// </summary>
    static public float PhasingTime
    {
        get
        {
            if (PhotonNetwork.CurrentRoom.CustomProperties["startTime"] is int startTime)
            {
                if (PhotonNetwork.CurrentRoom.CustomProperties["oldTime"] is int oldTime)
                {
                    var max = Mathf.Max((startTime - oldTime) / 1000.0f);
                    var now = Mathf.Max((PhotonNetwork.ServerTimestamp - oldTime) / 1000.0f);
                    return Mathf.Max(0, now) / max;
                }
            }
            return 0;
        }
    }

    [PunRPC]
    void FastComment(string autor,string kore, string zuid)
    {
        CommentWork.Task(autor, kore, false,zuid);
    }


    /// <summary>
    /// Toggles this player's ready flag; the master ends the phase early once both players are
    /// ready.
    /// </summary>
    public void Decider()
    {
        if (Observer) return;
        CrasherBase.RezCD("decide");
        myplayer.Decider = !myplayer.Decider;
    }

    /// <summary>
    /// 高速送信
    /// </summary>
    /// <param name="kore"></param>
    /// <param name="zuid"></param>
    static public void FastCall( string kore,string zuid)
    {
        if (self == null || self.photonView == null)//マジか
            return;
        Debug.Log("fastCall");
        self.photonView.RPC("FastComment", RpcTarget.All, CZMenu.myname, kore, zuid);
    }

    void Update()
    {
        Input.GetKeyDown(KeyCode.P);
    }

    static public bool gameEnder;

    IEnumerator TotalGameMethod()
    {
        Back1.speed = 0.0f;
        //諸々のおせっち
        ExitGames.Client.Photon.Hashtable hashtable = new ExitGames.Client.Photon.Hashtable();
        // Both players' "decide" must be true before the phase ends early.
        hashtable["decide"] = false;//両方がOKでなければ発動しない
        hashtable["init"] = false;
        hashtable["memory"] = 0;
        hashtable["mm"] = 0;//移動のしすぎチェッカー
        hashtable["life"] = 20;
        hashtable["libout"] = false;
        // Rating is published only when an account record is loaded.
        if (CZMenu.myobj != null)
            hashtable["rating"] = int.Parse(CZMenu.myobj["rating"].ToString());
        PhotonNetwork.LocalPlayer.SetCustomProperties(hashtable);
        //そんちょ呼んどこ
        if (singleMode)
        {
            NCMBStatics.PickCpuDeck();
            var spawnPos = new Vector3(0.0f, 0.0f, 8.0f);
            enemyobj = PhotonNetwork.Instantiate("Cannoner", spawnPos, Quaternion.identity).GetComponent<PlayerManager>();
            enemyobj.isBot = true;
            // Waits until the CPU deck record has loaded with non-trivial data, before decks are
            // built.
            yield return new WaitWhile(()=> NCMBStatics.cpuobj == null || !(NCMBStatics.cpuobj["data"].ToString().Length > 1));
        }
        else
        {
            if (PhotonNetwork.IsMasterClient)
            {
                chattest.WriteLog("info", CZMenu.myname + "さんがマッチング待機中です……",true);
            }
        }
        yield return null;//1フレ待つぞ
        StateTexts._1Life.gameObject.SetActive(true);
        StateTexts._2Life.gameObject.SetActive(true);
        if (!singleMode) preparer.gameObject.SetActive(true);
        //自分のデッキをぶっこむ
        if (CZMenu.nowDeckObj != null)
        {
            // The deck ids can only be resolved once the card library is available.
            yield return new WaitWhile(() => NCMBStatics.cardLib==null);//カードリストの取得を待つ

            myobj.MakeDeckOrRandom(MakeDeckCard(myobj, CZMenu.nowDeckObj));
            if (singleMode)
            {
                enemyobj.MakeDeckOrRandom(MakeDeckCard(enemyobj, NCMBStatics.cpuobj));
            }
        }
        else
        {
            myobj.MakeDeckOrRandom(null);
        }
        yield return new WaitWhile(() => PhotonNetwork.NetworkClientState != ClientState.Joined);
        // Waits for a second player, unless single mode is on or P is pressed.
        yield return new WaitWhile(() => PhotonNetwork.CurrentRoom.PlayerCount < 2&&!Input.GetKeyDown(KeyCode.P)&&!singleMode);
        bool training = false;
        // The P press that ended the wait above is still reported in this frame, so it selects
        // training mode here.
        if (Input.GetKeyDown(KeyCode.P))//練習モード！
        {
            training = true;
        }
        else
        {
            // The opponent is found by checking which of the two static player slots holds our own
            // object.
            while (enemyobj == null)
            {
                if (PlayerManager.player1 == myobj)
                {
                    enemyobj = PlayerManager.player2;
                }
                if (PlayerManager.player2 == myobj)
                {
                    enemyobj = PlayerManager.player1;
                }
                yield return null;
            }

            // Waits for both PlayerManagers to report they are initialised, so InitCall reaches
            // fully set-up objects.
            yield return new WaitWhile(() => !myobj.Initter);
            yield return new WaitWhile(() => enemyobj == null);
            yield return new WaitWhile(() => enemyobj != null && !enemyobj.Initter);
            yield return null;
        }
        // Exit buttons are ignored from here until the field has faded in.
        mukouexit = true;
        if (PhotonNetwork.IsMasterClient)
        {
            // Sent via server so every client, the master included, runs InitCall in the same
            // order.
            photonView.RPC(nameof(InitCall), RpcTarget.AllViaServer);
            if (!singleMode)
            {
                if (enemyobj == null)
                {
                    Debug.Log("enemy null??");
                }
                else
                {
                    chattest.WriteLog("info", myobj.photonView.Owner.NickName + "さんと" + enemyobj.photonView.Owner.NickName + "さんの対戦が始まりました。", true);
                }
            }
            else
            {
                chattest.WriteLog("info", myobj.photonView.Owner.NickName + "さんがCPUと対戦しています……",true,true);
            }
        }
        //状態を初期化
        int tcount = -1;
        int turncount = -1;
        hashtable = new ExitGames.Client.Photon.Hashtable();
        // The first countdown runs from the old deadline to one second from now, which gives
        // PhasingTime its range for the opening "Get Ready" period.
        hashtable["oldTime"] = PhotonNetwork.CurrentRoom.CustomProperties["startTime"];
        hashtable["starting"] = true;
        hashtable["startTime"] = PhotonNetwork.ServerTimestamp + 1000;
        PhotonNetwork.CurrentRoom.SetCustomProperties(hashtable);
        yield return null;
        preparer.gameObject.SetActive(false);
        chattest.Vis = false;
        //スタンバイな空気を出す
        Sound2.PlaySE("alarm");
        TelopWork.Work("Get Ready....");
        yield return StartCoroutine(FieldInWork());
        Rez.Run();
        //geme start!!!!
        doubleout = false;
        mukouexit = false;
        // Every client runs this loop, but only the master ends phases. The others leave it when a
        // life reaches 0, when DoubleOuted sets doubleout, or when the opponent object disappears.
        while (true)
        {
            ClockWork();
            chattest.Vis = false;
            if (PhotonNetwork.IsMasterClient)
            {
                // A phase ends when its deadline has passed or when both players are ready. Phases
                // are only ended if the start properties exist.
                if (!locker && (PhaseTime > 0 || ((myobj.Decider || myobj==null) && (enemyobj==null||enemyobj.Decider))))
                {
                    if (PhotonNetwork.CurrentRoom.CustomProperties["startTime"] is int startTime)
                    {
                        // When both players' libraries are out, the master broadcasts a double out
                        // and leaves the loop.
                        if (myobj.LibOut && enemyobj != null && enemyobj.LibOut)
                        {
                            photonView.RPC(nameof(DoubleOuted),RpcTarget.All);
                            break;
                        }
                       //フェイズ終了！
                        locker = true;
                       // tcount counts ended phases, capped at 8.
                       tcount = Mathf.Min(8, tcount + 1);
                        // turncount is sent before the increment, so the first TurnCall receives
                        // -1.
                        photonView.RPC(nameof(TurnCall), RpcTarget.AllViaServer, turncount);
                        turncount++;
                        hashtable = new ExitGames.Client.Photon.Hashtable();
                        hashtable["oldTime"] = PhotonNetwork.ServerTimestamp;
                        // Phase length is 6000 + n*500 ms, where n is tcount but 8 for the very
                        // first phase. The phases therefore last 10 s, then 6.5 s, 7 s, and so on
                        // up to 10 s, and stay at 10 s from the ninth onward.
                        hashtable["startTime"] = PhotonNetwork.ServerTimestamp + (6000 + (tcount==0?8:tcount) * 500);
                        PhotonNetwork.CurrentRoom.SetCustomProperties(hashtable);
                        if (myobj != null) myobj.Decider = false;
                        if (enemyobj != null) enemyobj.Decider = false;
                        // A short pause so the properties and the RPC can spread before the next
                        // check.
                        yield return new WaitForSeconds(0.5f);
                    }
                }
            }
            if (!training&&!singleMode && enemyobj == null)
            {
                CommentWork.Task("[info]", "対戦相手が退出しました。", true);
                break;
            }
            if ((myobj != null && myobj.Life <= 0) || (enemyobj != null && enemyobj.Life <= 0)||doubleout)
            {
                break;
            }
            yield return null;
        }
        // Closes and hides the room so nobody can join after the game ends.
        PhotonNetwork.CurrentRoom.IsOpen = false;
        PhotonNetwork.CurrentRoom.IsVisible = false;
        gameEnder = true;
        int shohai = 0;
        if (!singleMode && enemyobj != null) ab_winner = CalcWinner(myobj, enemyobj);
        // shohai is the local result: 1 win, -1 loss, 0 draw. It is also 0 when no opponent object
        // remains.
        if (enemyobj != null && myobj.Life < enemyobj.Life)
        {
            shohai = -1;
        }
        else if (enemyobj != null && myobj.Life > enemyobj.Life)
        {
            shohai = 1;
        }
        else
        {
            shohai = 0;
        }
        if (doubleout)
        {
            yield return new WaitForSeconds(2.5f);
        }
        else
        {
            MainCameraWork.Quake(1.5f);
            Sound2.PlaySE("shieldbreak");
        }
        // The sign of the Fire argument flips for the second actor, so each side's effect is
        // mirrored on its own screen.
        bool me2p = PhotonNetwork.LocalPlayer.ActorNumber >= 2;
        if (myobj.Life <= 0)
        {
            s1.Fire(me2p?7:-7);
        }

        if(enemyobj != null && enemyobj.Life <= 0)
        {
            s2.Fire(me2p?-7:7);
        }
        if (PhotonNetwork.IsMasterClient)
        {
            // Only the master stores the match record, so each match is saved once.
            Libra(turncount);
        }
        if (!singleMode)
        {
            // Ratings change only for online games against a human that were not draws, with both
            // players present and an account loaded.
            if (!TotalLobby.isCPU && shohai != 0 && enemyobj != null && CZMenu.myobj != null)
            {
                // For example, with both ratings at 1500, a win gives 10 + 16 = +26 and a loss
                // gives 10 - 16 = -6.
                int ratingChange = CalcRatio(myobj.Rating, enemyobj.Rating, shohai == 1, true);
                // Experience uses the win formula without the bonus, so it is 16 for equal ratings
                // and 64 after a win.
                int exp = CalcRatio(myobj.Rating, enemyobj.Rating, true, false);
                if (shohai == 1)
                {
                    exp *= 4;
                }
                int newRating = myobj.Rating + ratingChange;
                CZMenu.myobj["rating"] = newRating;
                CZMenu.myobj["exp"] = exp + int.Parse(CZMenu.myobj["exp"].ToString());
                if (shohai == 1)
                {
                    CZMenu.myobj["win"] = NCMBStatics.GetInt(CZMenu.myobj, "win", 0) + 1;
                }
                else if (shohai == -1)
                {
                    CZMenu.myobj["lose"] = NCMBStatics.GetInt(CZMenu.myobj, "lose", 0) + 1;
                }
                CZMenu.myobj.Save();
            }
            if (PhotonNetwork.IsMasterClient && enemyobj != null)
            {
                if (shohai == -1)
                {
                    chattest.WriteLog("info", enemyobj.photonView.Owner.NickName + "さんが" + myobj.photonView.Owner.NickName + "さんに勝利しました！", true);
                }
                else if (shohai == 1)
                {
                    chattest.WriteLog("info", myobj.photonView.Owner.NickName + "さんが" + enemyobj.photonView.Owner.NickName + "さんに勝利しました！", true);
                }
            }
        }
        if (shohai == -1)
        {
            TelopWork.Work("You lose....");
        }
        else if (shohai == 1)
        {
            TelopWork.Work("You win!!");
        }
        else
        {
            TelopWork.Work("Draw!!");
        }
        // Ends observers' waiting loops on every client.
        photonView.RPC(nameof(EndCall),RpcTarget.All);
        yield return new WaitForSeconds(2.5f);
        // With no human opponent left there is no result screen, so the player goes straight back
        // out of the room.
        if (singleMode || enemyobj == null)
        {
            FaderWork.Work(false);
            yield return new WaitForSeconds(1.0f);
            lobby.ExitRoom2();
        }
        else 
        {
            yield return new WaitForSeconds(0.5f);
            ResulterWork(myobj, enemyobj);
        }
    }

    bool doubleout;

    /// <summary>
    /// Stores a match summary in the "libra" class: names, deck names, remaining lives and the last
    /// turn number. With no opponent it saves nothing, and any save error is ignored.
    /// </summary>
    void Libra(int tc)
    {
        if (enemyobj == null || myobj == null) return;
        var obj = new NCMBObject("libra");
        obj["aplayer1"] = myobj.photonView.Owner.NickName;
        obj["aplayer2"] = singleMode ? "CPU" : enemyobj.photonView.Owner.NickName;
        obj["deck1"] = myobj.DeckName;
        obj["deck2"] = enemyobj.DeckName;
        obj["life1"] = myobj.Life;
        obj["life2"] = enemyobj.Life;
        obj["turn"] = tc;
        obj.SaveAsync((NCMBException e) => { });
    }


    /// <summary>
    /// Drives the clock shader with the phase progress. With the DoublePhase super active, once
    /// half the phase has passed it fires every character's Phase tasks one extra time.
    /// </summary>
    void ClockWork()
    {
        clock.material.SetFloat("_Phase", PhasingTime);
        if (myobj != null && myobj.CheckSuper(SuperField.DoublePhase) && PhasingTime >= 0.5f && doubled == false)
        {
            CrashManager.CharaList.ForEach((t) => t.DoTask(TaskTrigger.Phase, null));
            doubled = true;
        }
    }

    [PunRPC]
    void DoubleOuted()
    {
        doubleout = true;
        TelopWork.Work("Double Out!!");
        Sound2.PlaySE("out");
    }

    /// <summary>
    /// Tells the others this player is leaving, then exits 0.1 s later so the RPC can be sent
    /// first.
    /// </summary>
    public void ExitCall()
    {
        if (mukouexit) { return; }
        photonView.RPC(nameof(SarabaObserver), RpcTarget.Others, PhotonNetwork.LocalPlayer.NickName);
        MyRX.Invoker(0.1f, () =>
        {
            lobby.ExitRoom();
        });
    }

    /// <summary>
    /// Same as ExitCall but with a sound, a fade-out and a 0.8 s delay before the other exit path.
    /// </summary>
    public void ExitCall2()
    {
        if (mukouexit) { return; }
        Sound2.PlaySE("text++");
        photonView.RPC(nameof(SarabaObserver), RpcTarget.Others, PhotonNetwork.LocalPlayer.NickName);
        FaderWork.Work(false);
        MyRX.Invoker(0.8f, () =>
        {
            lobby.ExitRoom2();
        });
    }

    /// <summary>
    /// Returns 1 if p1 has more life, 2 if p2 has more, 0 on a tie.
    /// </summary>
    int CalcWinner(PlayerManager p1, PlayerManager p2)
    {

        if (p1.Life < p2.Life)
        {
            return 2;
        }
        else if (p1.Life > p2.Life)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    [PunRPC]
    void EndCall()
    {
        gameEnder = true;
        observender = true;
    }

    /// <summary>
    /// Spectator flow: announces the viewer, fades in the field, follows the clock until EndCall,
    /// then shows the result for player slots 1 and 2.
    /// </summary>
    IEnumerator ObserverMethod()
    {
        preparer.gameObject.SetActive(false);
        Rez.Run();
        photonView.RPC(nameof(YaaObserver), RpcTarget.All, PhotonNetwork.LocalPlayer.NickName);
        yield return StartCoroutine(FieldInWork());
        while (observender==false)
        {
            ClockWork();
            yield return null;
        }
        if (PlayerManager.player1.Life <= 0)
        {
            s1.Fire(-7);
        }

        if (PlayerManager.player2.Life <= 0)
        {
            s2.Fire( 7);
        }
        Sound2.PlaySE("shieldbreak");
        TelopWork.Work("Game Set!!");
        if (!singleMode) ab_winner = CalcWinner(PlayerManager.player1, PlayerManager.player2);
        yield return new WaitForSeconds(2.5f);
        ResulterWork(PlayerManager.player1, PlayerManager.player2);
    }
    bool observender;

    [PunRPC]
    void SarabaObserver(string kore)
    {
        CommentWork.Task("[info]", kore + "さんがタイトルに戻りました。", true);
    }

    [PunRPC]
    void YaaObserver(string kore)
    {
        CommentWork.Task("[info]", kore + "さんが観戦に来ました。", true);
    }

    /// <summary>
    /// Rating change in an Elo style with K = 32. The geta option adds a bonus of max(1, (2000 -
    /// my) / 50) using integer division, e.g. 10 at 1500 and 1 at 2000 or above. A win adds 32 / (1
    /// + 10^((my - opp) / 400)), rounded and at least 1; a loss subtracts the same formula with the
    /// ratings swapped, also at least 1.
    /// </summary>
    int CalcRatio(int my,int opp,bool isWin,bool geta)
    {
        int output = 0;
        if (geta)
        {
            output += Mathf.Max(1,(2000 - my) / 50);
        }
        if (isWin)
        {
            output += Mathf.Max(1, Mathf.RoundToInt(32 / (1 + Mathf.Pow(10, (my - opp) / 400.0f))));
        }
        else
        {
            output -= Mathf.Max(1, Mathf.RoundToInt(32 / (1 + Mathf.Pow(10, (opp - my) / 400.0f))));
        }
        return output;
    }

    /// <summary>
    /// Observers do nothing here. In single mode this client also starts the CPU player.
    /// </summary>
    [PunRPC]
    void InitCall()
    {
        if (Observer)
        {
            return;
        }
        StartCoroutine(myobj.StartWork());
        if (singleMode && enemyobj != null)
        {
            StartCoroutine(enemyobj.StartWork());
        }
    }

    /// <summary>
    /// Runs on every client when the master ends a phase. Players finish the old phase, run PDWork
    /// and PrePhase tasks on all characters, then MemWork, then Phase tasks, and draw 0.125 s
    /// later. Observers run only the character tasks.
    /// </summary>
    [PunRPC]
    void TurnCall(int tc)
    {
        //スタートフェイズ終わり！
        Back1.PhaseWork();
        TelopWork.Work("Phase " + (tc + 1));
        Back1.speed = Mathf.Clamp(tc + 1, 0, 8);
        if (Observer)
        {
            CrashManager.CharaList.ForEach((t) => t.PDWork());
            CrashManager.CharaList.ForEach((t) => t.DoTask(TaskTrigger.PrePhase, null));
            CrashManager.CharaList.ForEach((t) => t.DoTask(TaskTrigger.Phase, null));
            return;
        }
        // tc is -1 only for the opening TurnCall, which asks the player to choose cards from their
        // hand to return to the deck.
        if (tc == -1)
        {
            Explainer.TextS = "デッキに戻す手札を選択してください。";
        }
        else
        {
            Explainer.HideS();
        }
        myobj.EndPhaseWork();
        if (singleMode && enemyobj != null)
        {
            enemyobj.EndPhaseWork();
        }
        CrashManager.CharaList.ForEach((t) => t.PDWork());//だめ絶対
        CrashManager.CharaList.ForEach((t) => t.DoTask(TaskTrigger.PrePhase, null));
        //フェイズ始め
        myobj.MemWork(tc);
        if (singleMode && enemyobj != null)
        {
            enemyobj.MemWork(tc);
        }
        CrashManager.CharaList.ForEach((t) => t.DoTask(TaskTrigger.Phase, null));//進行に絡むものを全て別枠で処理する
        doubled = false;
        //ドロー
        MyRX.Invoker(0.125f, () =>
        {
            myobj.TurnWork(tc);
        });
        if (singleMode && enemyobj != null)
        {
            MyRX.Invoker(0.125f, () =>
            {
                enemyobj.TurnWork(tc);
            });
        }
        // Lets the master end the next phase; this only has an effect on the master.
        locker = false;
    }

    int ab_winner;

    /// <summary>
    /// Fills the result screen with names, old ratings, signed changes and new ratings. The changes
    /// use the same formula as the rating update (with the bonus), and both stay 0 after a draw,
    /// shown as "(0)".
    /// </summary>
    void ResulterWork(PlayerManager p1,PlayerManager p2)
    {
        chattest.Vis = true;
        Sound2.PlaySE("text++");
        int change1 = 0;
        int change2 = 0;
        if (ab_winner == 1)
        {
            change1 = CalcRatio(p1.Rating, p2.Rating, true, true);
            change2 = CalcRatio(p2.Rating, p1.Rating, false, true);
        }
        else if (ab_winner == 2)
        {
            change1 = CalcRatio(p1.Rating, p2.Rating, false, true);
            change2 = CalcRatio(p2.Rating, p1.Rating, true, true);
        }
        resulter.Task(new string[] { p1.photonView.Owner.NickName, p2.photonView.Owner.NickName,
                p1.Rating.ToString(),p2.Rating.ToString(),
                "(" + (change1 > 0 ? "+" : "")+change1.ToString() + ")",
                "(" + (change2 > 0 ? "+" : "")+change2.ToString() + ")",
                (p1.Rating+change1).ToString(),(p2.Rating+change2).ToString()
        },change1,change2);
    }

    
    /// <summary>
    /// Stops the running game coroutine and hides the game layer.
    /// </summary>
    public void ExitGame()
    {
        phaser.text = "";
        gameLayer.SetActive(false);
        if (cor != null) StopCoroutine(cor);
    }

    [SerializeField]
    GameObject iroiron = default;

    [SerializeField]
    MeshRenderer fieldrend = default;

    /// <summary>
    /// Fades the field shader "_Phaser" from 0 to 0.75, calls Forcer on every known player object,
    /// shows the extra objects, then finishes the fade to 1.
    /// </summary>
    IEnumerator FieldInWork()
    {
        yield return MyRX.FadeCor(1, (t) =>
        {
            fieldrend.material.SetFloat("_Phaser", t * 0.75f);
        } );
        Sound2.PlaySE("gem");
        if (myobj != null) myobj.Forcer();
        if (enemyobj !=null) enemyobj.Forcer();
        if (PlayerManager.player1 != null) PlayerManager.player1.Forcer();
        if (PlayerManager.player2 != null) PlayerManager.player2.Forcer();
        iroiron.gameObject.SetActive(true);
        yield return MyRX.FadeCor(0.5f, (t) =>
        {
            fieldrend.material.SetFloat("_Phaser", 0.75f +t * 0.25f);
        });
    }
}
