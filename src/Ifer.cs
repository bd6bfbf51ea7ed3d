using UnityEngine;
public class Ifer : MonoBehaviour
{
    public bool Checker(ASS info)
    {
        return Task(info);
    }
    public virtual bool Task(ASS info)
    {
        return true;
    }
}
