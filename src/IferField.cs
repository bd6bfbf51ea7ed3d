using UnityEngine;

public class IferField : Ifer
{
    [SerializeField]
    bool anti;
    public override bool Task(ASS info)
    {
        return info.me.InMyField ^ anti;
    }
}
