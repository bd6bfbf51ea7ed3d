using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BlessTask : CardSingleTask
{
    [SerializeField]
    private TargetBase targets;
    List<CrasherBase> CalcTarget(ASS info)
    {
        if (targets != null)
        { return targets.Calc(info).ToList(); }
        return new CrasherBase[] { info.me }.ToList();
    }
    public override IEnumerator Task(ASS info)
    {
        CrasherBase.RezCD("minishot");
        if (info.me != null)
        {
            info.me.Ariser();
        }
        CalcTarget(info).ForEach(delegate (CrasherBase t2)
        {
            if (t2 == null)
            {
                return;
            }

            CrasherBase[] arrayOfsc = CrashManager.CharaList.Where(t => t.OtherSide == t2.OtherSide).ToArray();
            if (arrayOfsc.Count(t => t.Pos.x < t2.Pos.x) > 0)
            {
                t2.ChangeState(new ChangeState { style = ChangeStyle.Add, power = 2 });
            }
            if (arrayOfsc.Count(t => t.Pos.x > t2.Pos.x) > 0)
            {
                t2.ChangeState(new ChangeState { style = ChangeStyle.Add, life = 2 });
            }
            if (arrayOfsc.Count(t => t.Pos.y < t2.Pos.y) > 0)
            {
                t2.ChangeState(new ChangeState { style = ChangeStyle.Add, speed = 2 });
            }
            if (arrayOfsc.Count(t => t.Pos.y > t2.Pos.y) > 0)
            {
                t2.Shield(true);
            }
        });
        yield return null;
    }
}
