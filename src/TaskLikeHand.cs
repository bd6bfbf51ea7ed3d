/*
 * Fixes me's stats from its own: life takes atk, power takes speed and speed takes hp; for
 * example, atk 2, speed 3 and hp 5 give life 2, power 3 and speed 5.
 */
using System.Collections;
using System.Collections.Generic;
public class TaskLikeHand : CardSingleTask
{
    public override IEnumerator Task(TaskInfo info)
    {
        info.me.ChangeState(new ChangeState { style = ChangeStyle.Fix, life = info.me.mywork.atk, power = info.me.mywork.speed, speed = info.me.mywork.hp });
        yield return null;
    }
}
