/*
 * Compares two configured numbers, each evaluated against the same TaskInfo, using the chosen
 * operator.
 */
using UnityEngine;

public class IferHikaku : Ifer
{
    [SerializeField]
    NumberBase a1, a2;

    public enum Operator
    {
        Greater,
        Equal,
        Less,
        GreaterEqual
    }

    [SerializeField]
    Operator opr;

    public override bool Task(TaskInfo info)
    {
        
        int A = a1.Num(info);
        int B = a2.Num(info);
        // There is no less-or-equal case; swapping a1 and a2 under GreaterEqual gives it. For
        // example, A 3 and B 5 with Less yields true.
        switch (opr)
        {
            case Operator.Equal:
                return A == B;
            case Operator.Greater:
                return A > B;
            case Operator.GreaterEqual:
                return A >= B;
            case Operator.Less:
                return A < B;
        }
        return true;
    }
}
