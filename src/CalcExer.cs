/*
 * Default damage and attack hooks: damage passes through unchanged, and attack reads atk from the
 * CrashWorks found on the same GameObject in Awake.
 */
using UnityEngine;

public class CalcExer : MonoBehaviour
{
    [SerializeField]
    protected CrashWorks mywork;

    public virtual int DamageCalc(TaskInfo info, int num)
    {
        return num;
    }

    private void Awake()
    {
        mywork = GetComponent<CrashWorks>();
    }

    public virtual int AttackCalc()
    {
        return mywork.atk;
    }
}
