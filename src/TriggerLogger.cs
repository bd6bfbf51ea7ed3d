using DG.Tweening;
using UnityEngine;

public class adadadad : MonoBehaviour
{
    void OnTriggerEnter()
    {
        Debug.Log("ASD");
        TextAsset tt=new TextAsset();
    }
}
