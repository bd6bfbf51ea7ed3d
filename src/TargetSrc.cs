/*
 * Builds the starting crasher list that the filter classes narrow, chosen by rangeType from the
 * TaskInfo participants, PlayerManager.current or CrashManager.CharaList. Each case adds to a
 * fresh list, so a case that matches nothing returns an empty list rather than null. Sides are
 * compared through OtherSide flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class TargetSrc : TargetBase
{
    [SerializeField]
    public RangeType rangeType;

    public override IEnumerable<CrasherBase> Calc(TaskInfo info)
    {
        List<CrasherBase> target = new List<CrasherBase>();//空のリストを作る

        switch (rangeType)
        {
            case RangeType.Target:
                target.Add(info.opp);
                break;
            case RangeType.Self:
                target.Add(info.me);
                break;
            // Both adds opp first, then me.
            case RangeType.Both:
                target.Add(info.opp);
                target.Add(info.me);
                break;
            case RangeType.AllayAll:

                // With no me, allies are chosen by info.otherside instead of by me's side.
                if (info.me == null)
                {
                    target.AddRange(CrashManager.CharaList.Where(t => t.OtherSide == info.otherside));
                }
                else
                {
                    target.AddRange(CrashManager.CharaList.Where(t => t.OtherSide == info.me.OtherSide));
                }
                break;
            case RangeType.EnemyAll:
                // EnemyAll compares against info.Otherside, so it does not read me's side.
                target.AddRange(CrashManager.CharaList.Where(t => !(t.OtherSide == info.Otherside)));
                break;
            case RangeType.Current:
                target.Add(PlayerManager.current);
                break;
            case RangeType.All:
                target.AddRange(CrashManager.CharaList);
                break;
            case RangeType.NearAllay:
                // Excludes me itself and picks the ally nearest by world-position distance;
                // nothing is added when no other ally exists.
                if (CrashManager.CharaList.Where(t => t.OtherSide == info.me.OtherSide && t != info.me).Count() > 0)
                {
                    target.Add(CrashManager.CharaList.Where(t => t.OtherSide == info.me.OtherSide && t != info.me).OrderBy(t => (info.me.transform.position - t.transform.position).magnitude).First());
                }
                break;
            case RangeType.NearEnemy:
                if (CrashManager.CharaList.Where(t => !(t.OtherSide == info.me.OtherSide)).Count() > 0)
                {
                    target.Add(CrashManager.CharaList.Where(t => !(t.OtherSide == info.me.OtherSide)).OrderBy(t => (info.me.transform.position - t.transform.position).magnitude).First());
                }
                break;
            // Picks the enemy with the lowest HP; because OrderBy is stable, ties go to the one
            // earlier in CharaList.
            case RangeType.LowEnemy:
                if (CrashManager.CharaList.Where(t => !(t.OtherSide == info.me.OtherSide)).Count() > 0)
                {
                    target.Add(CrashManager.CharaList.Where(t => !(t.OtherSide == info.me.OtherSide)).OrderBy(t => t.HP).First());
                }
                break;
            // Picks the enemy with the highest HP; because OrderByDescending is stable, ties also
            // keep CharaList order.
            case RangeType.HighEnemy:
                if (CrashManager.CharaList.Where(t => !(t.OtherSide == info.me.OtherSide)).Count() > 0)
                {
                    target.Add(CrashManager.CharaList.Where(t => !(t.OtherSide == info.me.OtherSide)).OrderByDescending(t => t.HP).First());
                }
                break;
            case RangeType.AllNotMe:
                target.AddRange(CrashManager.CharaList.Where(t => t != info.me));
                break;
        }
        return target;
    }
}
