/*
 * True when the relevant player's hand holds a card whose myinfo.myname equals kore's; for a bot
 * crasher the player comes from MotherPlayer, otherwise from HavePlayer.
 */
using UnityEngine;
using System.Linq;

public class IferHaveCard : Ifer
{
    [SerializeField]
    CrashWorks kore;

    public override bool Task(TaskInfo info)
    {
        if (info.me.isBot)
        {
            return PlayerManager.MotherPlayer(info.me).Hands.Where(t=> t.myinfo.myname == kore.myname).Count() > 0;
        }
        return PlayerManager.HavePlayer(info.me).Hands.Where(t => t.myinfo.myname == kore.myname).Count() > 0;
    }
}
