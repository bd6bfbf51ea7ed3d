/*
 * Networked object that plays one method card. InitCall stores the bot flag and sends InitRPC
 * buffered to all clients, so clients that join later also run it. InitRPC builds the card from
 * its code, keeps the server send time, and starts MethodLife. MethodLife shows the card, finds
 * the target by view ID, runs FastMethod and notifies both sides at 300 ms, runs Method at 600 ms,
 * then destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MethodObj : CharaCont
{
    [HideInInspector] public MethodCard mywork;
    protected int waketime;
	public bool isBot;
    public bool OtherSide
    {
        get
        {
            // Bots and the player with actor number 2 count as the other side.
            return isBot || (photonView.Owner.ActorNumber == 2);
        }
    }
    

    public void InitCall(string code,Vector3 to,bool other,int tid,bool _isBot)
    {
		isBot = _isBot;
        photonView.RPC("InitRPC", Photon.Pun.RpcTarget.AllBufferedViaServer, code,to,tid);
    }

    [Photon.Pun.PunRPC]
    private void InitRPC(string code, Vector3 to,int tid,Photon.Pun.PhotonMessageInfo info)
    {
        mywork = Instantiate(CardLister.Demand(code)).GetComponent<MethodCard>();
        // This object takes the card's prefab name, and the card object is renamed to its code.
        name = mywork.name;
        mywork.name = code;
        mywork.transform.SetParent(transform);
        mywork.transform.localPosition = Vector3.zero;
        mywork.transform.localScale = Vector3.one;
        mywork.gameObject.SetActive(true);

        CrasherBase.RezCD("ose");
        CrasherBase.RezCD("turn");
        // Timing is anchored to the server send time, so every client fires the phases at the same
        // moments.
        waketime = info.SentServerTimestamp;
        StartCoroutine(MethodLife(to, tid));
    }

    protected IEnumerator MethodLife(Vector3 to,int tid)
    {
        // The card display is shown only for bots or on clients that do not own this object, and
        // never for the two cards named below.
        if (!photonView.IsMine || isBot)
        {
            if (mywork.myname != "ミステイク" && mywork.myname != "チリペッパー")
            {
                var chain = CardForm.DemandObj();
                chain.SetStatus(mywork);
                chain.TotalWork(OtherSide);
            }
        }
        CrasherBase mtarget = null;
        // tid is matched against view IDs; when no character matches, mtarget stays null.
        foreach (var c in CrashManager.CharaList) if (c.photonView.ViewID == tid) { mtarget = c;break; }
        while (true)
        {
            // Breaks once ServerTimestamp reaches waketime + 300; a send time of 10000 releases
            // FastMethod at 10300 and Method at 10600.
            if (Mathf.Max(-1, (Photon.Pun.PhotonNetwork.ServerTimestamp - (waketime + 300)) / 1000f) >= 0) break;
            yield return null;
        }
        StartCoroutine(mywork.TaskWork(TaskTrigger.FastMethod,new TaskInfo { otherside = OtherSide, opp = mtarget, pos = to, isMine = photonView.IsMine}));
        // ToList copies the filtered characters before DoTask runs, and allies get MyMethod while
        // opponents get EnemyMethod.
        CrashManager.CharaList.Where(t => t.OtherSide == OtherSide).ToList().ForEach(t => t.DoTask(TaskTrigger.MyMethod,null));
        CrashManager.CharaList.Where(t => t.OtherSide != OtherSide).ToList().ForEach(t => t.DoTask(TaskTrigger.EnemyMethod, null));
        while (true)//フェーズ3:メソッド発動
        {
            if (Mathf.Max(-1, (Photon.Pun.PhotonNetwork.ServerTimestamp - (waketime + 600)) / 1000f) >= 0) break;
            yield return null;
        }
		// Waits for the Method tasks to finish before destroying this object.
		yield return StartCoroutine(mywork.TaskWork(TaskTrigger.Method, new TaskInfo { otherside = OtherSide, opp = mtarget,pos=to, isMine = photonView.IsMine }));
        Destroy(gameObject);
	}
}
