/*
 * Swaps hp, atk and speed between the caster and the opponent using ChangeStyle.Fix.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GroogeTask : CardSingleTask
{
    public override IEnumerator Task(TaskInfo info)
    {

        // All six values are read before either ChangeState call, so the second call still
        // receives the caster's original stats.
        int myLife = info.me.mywork.hp;
        int myPower = info.me.mywork.atk;
        int mySpeed = info.me.mywork.speed;

        int oppLife = info.opp.mywork.hp;
        int oppPower= info.opp.mywork.atk;
        int oppSpeed= info.opp.mywork.speed;

        info.me.ChangeState(new ChangeState { style = ChangeStyle.Fix, life = oppLife, power = oppPower, speed = oppSpeed });
        info.opp.ChangeState(new ChangeState { style = ChangeStyle.Fix, life = myLife, power = myPower, speed = mySpeed });
        yield return null;
    }
}
