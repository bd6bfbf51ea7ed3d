/*
 * Forwards every collision of this part to its clocker, along with the part's multiplier.
 */
using UnityEngine;

public class trial : MonoBehaviour
{
    [SerializeField] clocker mother;
    [SerializeField] int ii;
    private void OnCollisionEnter2D(Collision2D collision)
    {
        mother.Call(ii);
    }
}
