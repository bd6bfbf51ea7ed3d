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

    List<CrasherBase> CalcTarget(ASS info)
    {
        if (targets != null)
        { return targets.Calc(info).ToList(); }
        return new CrasherBase[] { info.me }.ToList();
    }
    public override IEnumerator Task(ASS info)
    {
        CrasherBase.RezCD("minishot");
        Vector3 angler = Camera.main.transform.localEulerAngles;
        if (kahenRot)
        {
            angler = info.Otherside ? Vector3.forward * 180f : Vector3.zero;
        }
        if (targets == null)
        {
            GameObject gameObject = Object.Instantiate(kore);
            gameObject.transform.position = info.CPos;
            gameObject.transform.localEulerAngles = angler;
            if (zeropos)
            {
                gameObject.transform.position = Vector3.zero;
            }
            gameObject.gameObject.SetActive(value: true);
        }
        else
        {
            CalcTarget(info).ForEach(delegate (CrasherBase t)
            {
                GameObject gameObject2 = Object.Instantiate(kore);
                gameObject2.gameObject.SetActive(value: true);
                float num = nscaler ? 1f : (t.R * 2f / 1.5f);
                gameObject2.transform.localEulerAngles = angler;
                gameObject2.transform.position = t.transform.position;
                gameObject2.transform.localScale = Vector3.one * gameObject2.transform.localScale.x * num;
                if (gameObject2.GetComponent<EffectObj>() != null)
                {
                    gameObject2.GetComponent<EffectObj>().target = t.transform;
                    gameObject2.GetComponent<EffectObj>().fpos = info.CPos;
                }
            });
        }
        yield return null;
    }
}
