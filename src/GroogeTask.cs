using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GroogeTask : CardSingleTask
{
    public override IEnumerator Task(ASS info)
    {

        int a = info.me.mywork.hp;
        int b = info.me.mywork.atk;
        int c = info.me.mywork.speed;

        int a1 = info.opp.mywork.hp;
        int b1= info.opp.mywork.atk;
        int c1= info.opp.mywork.speed;

        info.me.ChangeState(new ChangeState { style = ChangeStyle.Fix, life = a1, power = b1, speed = c1 });
        info.opp.ChangeState(new ChangeState { style = ChangeStyle.Fix, life = a, power = b, speed = c });
        yield return null;
    }
}
