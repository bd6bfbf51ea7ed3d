/*
 * Empty component with no members; it defines no behaviour itself.
 */
using UnityEngine;
public class NoFact : MonoBehaviour
{
    
}
