/*
 * Both results equal a player's Memory: damage ignores num and uses the player opposite
 * info.Otherside, while attack uses the parent crasher's OtherSide.
 */
using UnityEngine;
public class DoomJob : CalcExer
{
    public override int DamageCalc(TaskInfo info, int num)
    {
        return PlayerManager.WhichPlayer(!info.Otherside).Memory;
    }

    public override int AttackCalc()
    {
        return PlayerManager.WhichPlayer(transform.parent.GetComponent<CrasherBase>().OtherSide).Memory;
    }
}
