/*
 * Empty component class with no fields and no methods.
 */
using UnityEngine;
public class NoWall : MonoBehaviour
{
    
}
