using UnityEngine;

public class NumberBase : MonoBehaviour
{
    public virtual int Num(ASS info)
    {
        return 0;
    }
}
