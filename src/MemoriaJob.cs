/*
 * Attack doubles once TotalManager.PhasingTime exceeds 0.5; for example, atk 3 becomes 6.
 */
using UnityEngine;
public class MemoriaJob : CalcExer
{
    public override int AttackCalc()
    {
        return mywork.atk * (TotalManager.PhasingTime > 0.5f ? 2 : 1);
    }
}
