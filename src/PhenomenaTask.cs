/*
 * On the caster's owning client, finds a cost-3 card whose IsMethod is false in a deck and shoots
 * it rightward from the caster, stopping if none matches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhenomenaTask : CardSingleTask
{
    public override IEnumerator Task(TaskInfo info)
    {

        Sound2.PlaySE("minishot", true, 1);
        if (!info.me.photonView.IsMine)
        {
            yield break;
        }
            PlayerManager player = TotalManager.myplayer;
        // In single mode the Otherside flag selects player2's deck.
        if (TotalManager.singleMode)
        {
            if(info.Otherside)
            { player = PlayerManager.player2; }
        }
        CardBase card = player.SearchDeck(t => t.cost == 3 && !t.IsMethod);
        if (card == null)
        { yield break; }
        player.Shot(info.me.transform.position, Vector3.right * 0.1f, card);
        yield return null;
    }
}
