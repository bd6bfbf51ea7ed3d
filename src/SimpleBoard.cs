/*
 * Each LateUpdate, turns this object to match the main camera's angles; with onlyX set, only the Y
 * angle is copied so it stays upright.
 */
using UnityEngine;

public sealed class SimpleBoard : MonoBehaviour {
    [SerializeField]
    private bool onlyX;

    private void LateUpdate() {
        if (onlyX) {
            transform.eulerAngles = Vector3.Scale(Vector3.up,Camera.main.transform.localEulerAngles);
        }
        else {
            transform.eulerAngles = Camera.main.transform.localEulerAngles;
        }
    }
}
