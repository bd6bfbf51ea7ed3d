/*
 * Pushes each target by calling Attack with vec rotated about Z, defaulting to the caster as the
 * target. The first set option picks the rotation: aim at superTarget's first crasher, aim at the
 * caster (nosas), flip when info.pos is below y = 0 (spabsolute), a random angle (randama), or
 * flip for other-side targets (absolute). With none set, vec is aimed at info.pos.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskRush : CardSingleTask
{
    [SerializeField]
    private bool nosas;

    [SerializeField]
    private TargetBase targets;

    [SerializeField]
    bool spabsolute;

    [SerializeField]
    private bool absolute;
    [SerializeField]
    private bool randama;

    [SerializeField]
    private Vector3 vec;

    [SerializeField]
    TargetBase superTarget;

    List<CrasherBase> CalcTarget(TaskInfo info)
    {
        if (targets != null)
        { return targets.Calc(info).ToList(); }
        return new CrasherBase[] { info.me }.ToList();
    }
    public override IEnumerator Task(TaskInfo info)
    {
        if (info.me != null)
        {
            info.me.Ariser();
        }
        CalcTarget(info).ForEach(delegate (CrasherBase t)
        {
            if (t != null && t.gameObject != null)
            {
                Vector3 forceVec = vec;
                if(superTarget!=null)
                {
                    // The angle is atan2 of the offset from the target to the point, so vec turns
                    // as if its +x axis pointed at that point. For example, a point straight above
                    // the target rotates vec by 90°.
                    Vector3 diffo = superTarget.Calc(info).First().Pos-t.transform.position;
                    forceVec = Quaternion.AngleAxis(Mathf.Atan2(diffo.y, diffo.x)* Mathf.Rad2Deg, Vector3.forward) * vec;
                }
                else if (nosas)
                {
                    Vector3 diff = info.me.Pos - t.transform.position;
                    forceVec = Quaternion.AngleAxis(Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg, Vector3.forward) * vec;
                }
                else if (spabsolute)
                {
                    // Only a negative info.pos.y flips vec by 180°; otherwise vec is used
                    // unchanged.
                    if (info.pos.y < 0)
                    {
                        forceVec = Quaternion.AngleAxis(180f,Vector3.forward) * vec;
                    }
                }
                else if (randama)
                {
                    // Random.Range with int arguments returns 0 to 359, so angles are whole
                    // degrees.
                    forceVec = Quaternion.AngleAxis(Random.Range(0,360), Vector3.forward) * vec;
                }
                else if (absolute)
                {
                    if (t.OtherSide)
                    {
                        forceVec = Quaternion.AngleAxis(180f, Vector3.forward) * vec;
                    }
                }
                else
                {
                    Vector3 diff2 = info.pos - t.transform.position;
                    forceVec = Quaternion.AngleAxis(Mathf.Atan2(diff2.y, diff2.x) * Mathf.Rad2Deg, Vector3.forward) * vec;
                }
                t.Attack(forceVec);
            }
        });
        yield return null;
    }
}
