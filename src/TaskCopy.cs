using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TaskCopy : CardSingleTask
{
    public override IEnumerator Task(ASS info)
    {
        int a = info.opp.mywork.hp;
        int b = info.opp.mywork.atk;
        int c = info.opp.mywork.speed;
        info.me.ChangeState(new ChangeState() { style = ChangeStyle.Fix, life = a, power = b, speed = c });
        yield return null;
    }
}
