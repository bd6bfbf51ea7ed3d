using System.Collections;
using System.Collections.Generic;
public class TaskLikeHand : CardSingleTask
{
    public override IEnumerator Task(ASS info)
    {
        var t = info.me.mywork.hp;
        var t2 = info.me.mywork.atk;
        var t3 = info.me.mywork.speed;
        info.me.ChangeState(new ChangeState { style = ChangeStyle.Fix, life = t2, power = t3, speed = t });
        yield return null;
    }
}
