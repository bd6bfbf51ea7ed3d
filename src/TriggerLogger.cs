/*
 * Logs a fixed console message whenever a collider enters this trigger.
 */
using DG.Tweening;
using UnityEngine;

public class TriggerLogger : MonoBehaviour
{
    void OnTriggerEnter()
    {
        Debug.Log("ASD");
        TextAsset tt=new TextAsset();
    }
}
