/*
 * Spawns copies of the kore object. With no targets configured it spawns one at info.CPos, or at
 * the origin when zeropos is set. Otherwise it spawns one per target, placed on that target,
 * scaled by its R unless nscaler is set, and linked to an EffectObj component when the copy has
 * one, which receives the target transform and info.CPos.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskFlavor : CardSingleTask
{
    [SerializeField]
    private GameObject kore;
    [SerializeField]
    private bool zeropos;

    [SerializeField]
    private TargetBase targets;

    [SerializeField]
    bool kahenRot;

    [SerializeField]
    bool nscaler;

    List<CrasherBase> CalcTarget(TaskInfo info)
    {
        if (targets != null)
        { return targets.Calc(info).ToList(); }
        return new CrasherBase[] { info.me }.ToList();
    }
    public override IEnumerator Task(TaskInfo info)
    {
        CrasherBase.RezCD("minishot");
        // Defaults to the main camera's rotation; kahenRot instead uses 180° about Z when
        // info.Otherside is true and no rotation otherwise.
        Vector3 angler = Camera.main.transform.localEulerAngles;
        if (kahenRot)
        {
            angler = info.Otherside ? Vector3.forward * 180f : Vector3.zero;
        }
        if (targets == null)
        {
            GameObject effect = Object.Instantiate(kore);
            effect.transform.position = info.CPos;
            effect.transform.localEulerAngles = angler;
            if (zeropos)
            {
                effect.transform.position = Vector3.zero;
            }
            effect.SetActive(true);
        }
        else
        {
            CalcTarget(info).ForEach(delegate (CrasherBase t)
            {
                GameObject effect = Object.Instantiate(kore);
                effect.SetActive(true);
                // The factor is R * 2 / 1.5 and multiplies the copy's x scale on all three axes.
                // For example, R = 0.75 gives a factor of 1 and R = 1.5 gives 2.
                float scale = nscaler ? 1f : (t.R * 2f / 1.5f);
                effect.transform.localEulerAngles = angler;
                effect.transform.position = t.transform.position;
                effect.transform.localScale = Vector3.one * effect.transform.localScale.x * scale;
                if (effect.GetComponent<EffectObj>() != null)
                {
                    effect.GetComponent<EffectObj>().target = t.transform;
                    effect.GetComponent<EffectObj>().fpos = info.CPos;
                }
            });
        }
        yield return null;
    }
}
