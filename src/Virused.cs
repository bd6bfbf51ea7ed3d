/*
 * Component with empty Start and Update; it carries no state.
 */
using UnityEngine;

public class Virused : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
