/*
 * Empty component: it declares no fields, methods or state.
 */
using UnityEngine;
public class NoVisible : MonoBehaviour
{
    
}
