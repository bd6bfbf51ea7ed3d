/*
 * Each frame, copies the main camera's local rotation onto this object.
 */
using UnityEngine;

public class SuperBilling : MonoBehaviour
{
    private void Update()
    {
        transform.localRotation = Camera.main.transform.localRotation;

    }
}
