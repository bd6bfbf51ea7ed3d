/*
 * Empty component; nothing is declared inside this class at all.
 */
using UnityEngine;
public class NoWithin : MonoBehaviour
{
    
}
