using UnityEngine;

public class NumberFix : NumberBase
{
    [SerializeField]
    int num;

    public override int Num(ASS info)
    {
        return num;
    }
}
