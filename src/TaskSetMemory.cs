/*
 * Subtracts, adds or sets a player's Memory to the value from memory, according to style. In
 * single mode the acting side's player is changed directly. In networked play only the owning
 * client changes its own player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskSetMemory : CardSingleTask
{
    [SerializeField]
    public ChangeStyle style;
    [SerializeField]
    private Target target;
    [SerializeField]
    private NumberBase memory;

    public override IEnumerator Task(TaskInfo info)
    {
        CrasherBase.RezCD("minishot");
        if (TotalManager.singleMode)
        {
            PlayerManager player = info.Otherside ? PlayerManager.player2 : PlayerManager.player1;
            switch (style)
            {
                case ChangeStyle.Sub:
                    // Num is called inside each case, so each run makes only one call; for
                    // example, Sub with Memory 5 and an amount of 2 leaves 3.
                    player.Memory -= memory.Num(info);
                    break;
                case ChangeStyle.Add:
                    player.Memory += memory.Num(info);
                    break;
                case ChangeStyle.Fix:
                    player.Memory = memory.Num(info);
                    break;
            }
        }
        else
        {
            // Clients that don't own the effect stop here, so only the owner makes the change.
            if (!info.IsMine)
            { yield break; }
            switch (style)
            {
                case ChangeStyle.Sub:
                    TotalManager.myplayer.Memory -= memory.Num(info);
                    break;
                case ChangeStyle.Add:
                    TotalManager.myplayer.Memory += memory.Num(info);
                    break;
                case ChangeStyle.Fix:
                    TotalManager.myplayer.Memory = memory.Num(info);
                    break;
            }
        }

        yield return null;
    }
}
