/*
 * Component with empty Start and Update, so it adds no behaviour.
 */
using UnityEngine;
public class CantCheck : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
