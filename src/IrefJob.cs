/*
 * Attack equals the crasher's current hp from mywork, not its atk.
 */
using UnityEngine;
public class IrefJob : CalcExer
{
    public override int AttackCalc()
    {
        return mywork.hp;
    }
}
