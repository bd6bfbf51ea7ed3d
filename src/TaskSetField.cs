/*
 * Sets the fieldkind flag to next on one or both players, chosen by target relative to the acting
 * side. In networked play each client only changes its own player, so the result depends on which
 * client runs it. In single mode both players are local and are set directly.
 */
using System.Collections;
using System.Collections.Generic;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class TaskSetField : CardSingleTask
{
    [SerializeField]
    private Target target;

    [SerializeField]
    private bool next;
    [SerializeField]
    private SuperField fieldkind;

    public override IEnumerator Task(TaskInfo info)
    {
        bool trueT = false;
        // Observers do nothing. Both sets the flag on every client, Target only on clients that
        // don't own the effect, and Self only on the owning one.
        if (!TotalManager.singleMode)
        {
            if(TotalManager.Observer)
            { yield break; }
            if (target == Target.Both)
            {
                trueT = true;
            }
            if (target == Target.Target && !info.IsMine)
            {
                trueT = true;
            }
            if(target==Target.Self&&info.IsMine)
            {
                trueT = true;
            }
            if(trueT)
            { TotalManager.myplayer.SetFieldFlag(fieldkind, next); }
        }
        else
        {
            switch (target)
            {
                case Target.Both:
                    PlayerManager.player1.SetFieldFlag(fieldkind, next);
                    PlayerManager.player2.SetFieldFlag(fieldkind, next);
                    break;
                case Target.Self:
                    // The Otherside flag maps the acting side to player2 and otherwise to player1;
                    // Target picks the opposite player.
                    if (info.Otherside)
                    { PlayerManager.player2.SetFieldFlag(fieldkind, next); }
                    else
                    { PlayerManager.player1.SetFieldFlag(fieldkind, next); }
                    break;
                case Target.Target:
                    if (!info.Otherside)
                    { PlayerManager.player2.SetFieldFlag(fieldkind, next); }
                    else
                    { PlayerManager.player1.SetFieldFlag(fieldkind, next); }
                    break;
            }
        }

        yield return null;
    }
}
