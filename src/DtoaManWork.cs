/*
 * Attack equals missing health, maxhp minus hp; for example, 10 max with 7 left gives 3.
 */
using UnityEngine;
public class DtoaManWork : CalcExer
{
    public override int AttackCalc()
    {
        return mywork.maxhp - mywork.hp;
    }
}
