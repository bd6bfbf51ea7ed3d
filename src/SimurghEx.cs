/*
 * Damage becomes 0 whenever info.Otherside's player has more Memory than the other player.
 */
using UnityEngine;
public class SimurghEx : CalcExer
{
    public override int DamageCalc(TaskInfo info, int num)
    {
        if (PlayerManager.WhichPlayer(info.Otherside).Memory > PlayerManager.WhichPlayer(!info.Otherside).Memory) return 0;
        return num;
    }
}
