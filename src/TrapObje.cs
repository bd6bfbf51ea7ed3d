/*
 * Handles a set trap on the field. The owner calls InitCall, and a buffered RPC builds the card
 * under this object on every client, including clients that join later. Each frame, Update looks
 * for a character inside the trigger radius. TrapWork then runs the Trapping tasks for the trap's
 * side, plays the card's Method task at the trap's position, and finally destroys the trap on all
 * clients through DeadCall.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Photon.Pun;
using UnityEngine;

public class TrapObje : CharaCont
{
     [HideInInspector]public MethodCard mywork;

    [SerializeField] private GameObject vis;
    bool setted;
    bool arised;
    /// <summary>
    /// A trap belongs to the other side if it was placed by the CPU or owned by actor 2.
    /// </summary>
    public bool OtherSide => isBot || photonView.Owner.ActorNumber==2;

    [SerializeField] private MeshRenderer trapper = default;

    public bool isBot;

    //トラップ用なので相手視点で生成される(仕様)
    public void InitCall(string code, Vector3 to,bool other,int tid,bool _isBot)
    {
        // isBot is set only on the calling client and is not among the RPC arguments.
        isBot = _isBot;
        photonView.RPC(nameof(InitRPC), RpcTarget.AllBufferedViaServer, code, to, tid);
    }

    [PunRPC]
    void InitRPC(string code, Vector3 to, int tid,PhotonMessageInfo info)
    {
        // Creates the card from its code and attaches it. This object takes the card's name, and
        // the card itself is renamed to the code.
        mywork = Instantiate(CardLister.Demand(code)).GetComponent<MethodCard>();
        name = mywork.name;
        mywork.name = code;
        mywork.transform.SetParent(transform);
        mywork.transform.localPosition = Vector3.zero;
        mywork.transform.localScale = Vector3.one;
        mywork.gameObject.SetActive(true);
        CrasherBase.RezCD("ose");
        CrasherBase.RezCD("turn");
        transform.position = to;
        setted = true;
        // The trap picture shows only on the owner's screen, and not for CPU traps.
        trapper.gameObject.SetActive(photonView.IsMine && isBot==false);
        trapper.material.SetTexture("_MainTex", mywork.mytex.texture);
    }

    public void Ariser()//トラップが戦場に出たとき
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (setted == false || arised) return;//セットされていない(破壊された)場合何もしない
        IEnumerable<CrasherBase> list;
        if (!TotalManager.singleMode)
        {
            // Online, each client checks only its own side's characters; in single mode it checks
            // every character.
            list = CrashManager.CharaList.Where((t) => t.MySide);
        }
        else
        {
            list = CrashManager.CharaList;
        }
        foreach (var crasher in list)
        {
            // The trap fires when a character comes within its radius plus 0.5, e.g. within 1.5
            // units for R = 1. arised is set first so it fires only once.
            if ((transform.position - crasher.transform.position).magnitude < crasher.R+0.5f)
            {
                arised = true;
                StartCoroutine(TrapWork(crasher));
                break;
            }
        }
    }

    IEnumerator TrapWork(CrasherBase t)
    {
        // In single mode the Trapping tasks run locally; online they go to every client through
        // TrapCall.
        if (TotalManager.singleMode)
        {
            PlayerManager.WhichPlayer(OtherSide).SearchHandSP();
            CrashManager.CharaList.Where((t2) => t2.OtherSide == OtherSide).ToList().ForEach((t2) => t2.DoTask(TaskTrigger.Trapping, null));//どうせmyとenemyは一つずつなのでこれでいいのだよ
        }
        else
        {
            photonView.RPC(nameof(TrapCall), RpcTarget.All);//どうせすぐ死ぬのでallで
        }
        CrasherBase.RezCD("boing");
        MyRX.Fader(0.4f, (t2) =>
        {
            if (trapper != null && gameObject != null)
            {
                trapper.material.SetFloat("_Shine", 1 - t2);
            }
        });
        // The position is taken before the card's task runs, so the effect is placed where the
        // trap stood.
        Vector3 vpos = transform.position;
        yield return StartCoroutine(mywork.TaskWork(TaskTrigger.Method, new TaskInfo() { otherside=OtherSide,opp=t,pos=vpos,isMine=photonView.IsMine}));
        photonView.RPC(nameof(DeadCall), RpcTarget.All);//これで消える
    }

    [PunRPC]
    void TrapCall()
    {
        PlayerManager.WhichPlayer(OtherSide).SearchHandSP();
        CrashManager.CharaList.Where((t2) => t2.OtherSide == OtherSide).ToList().ForEach((t2) => t2.DoTask(TaskTrigger.Trapping, null));//どうせmyとenemyは一つずつなのでこれでいいのだよ
    }

    [PunRPC]
    void DeadCall()
    {
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }
}
