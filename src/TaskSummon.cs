/*
 * On the owning client, spawns a crasher through the acting player's Shot, turning offset and v
 * 180° about Z for the other side. The spawn point is info.CPos, the opponent's Pos when tpos is
 * set, or a fixed point when absolute is set, plus the offset.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskSummon : CardSingleTask
{
    [SerializeField]
    private CrashWorks kore;

    [SerializeField]
    private Vector3 offset;

    [SerializeField]
    private Vector3 v;

    [SerializeField]
    private CardTask chained;

    [SerializeField]
    bool absolute;

    [SerializeField]
    bool tpos;

    [SerializeField]
    TargetSrc superDest;

    [SerializeField]
    bool lag;
    public override IEnumerator Task(TaskInfo info)
    {
        CrasherBase.RezCD("minishot");
        Vector3 sideOffset = Quaternion.AngleAxis(info.Otherside ? 180 : 0, Vector3.forward) * offset;
        Vector3 sideV = Quaternion.AngleAxis(info.Otherside ? 180 : 0, Vector3.forward) * v;
        if (info.me != null)
        {
            info.me.Ariser();
        }
        if (info.isMine)
        {
            Vector3 position = info.CPos + sideOffset;
            if (tpos)
            {
                position = info.opp.Pos + sideOffset;
            }else if(absolute)
            { position = Quaternion.AngleAxis(info.Otherside ? 180 : 0, Vector3.forward) * Vector3.up*-7 + sideOffset; }
            if(superDest!=null)
            {
                // superDest overwrites the kore field itself, so the new value stays on this
                // component for later runs.
                kore =  superDest.Calc(info).First().mywork;
            }
            if(lag)
            {
                position += (Vector3)Random.insideUnitCircle*0.05f;
            }
            PlayerManager.WhichPlayer(info.Otherside).Shot(position, sideV, kore);
        }
        yield return null;
    }
}
