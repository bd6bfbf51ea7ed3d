/*
 * Fixes the caster's hp, atk and speed to the opponent's values; both info.me and info.opp must be
 * set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskCopy : CardSingleTask
{
    public override IEnumerator Task(TaskInfo info)
    {
        info.me.ChangeState(new ChangeState() { style = ChangeStyle.Fix, life = info.opp.mywork.hp, power = info.opp.mywork.atk, speed = info.opp.mywork.speed });
        yield return null;
    }
}
