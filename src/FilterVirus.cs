/*
 * Keeps only the crashers from src that have Virus set, filtered lazily when enumerated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
public class FilterVirus : TargetBase
{
    [SerializeField]
    TargetBase src = null;

    public override IEnumerable<CrasherBase> Calc(TaskInfo info)
    {
        return src.Calc(info).Where(t => t.Virus);
    }
}
