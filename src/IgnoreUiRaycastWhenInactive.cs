/*
 * Filters canvas raycasts by returning the GameObject's activeInHierarchy flag, so Unity skips
 * this graphic whenever the filter returns false.
 */
using UnityEngine;

/// <summary>
/// Small addition to Input raycasts that ignores raycast hits when this object or any parent is inactive.
/// </summary>
/// <remarks>
/// This is a simple thing: Put it on an active Graphic component (e.g. Image) and it will ignore the raycast while this gameobject is inactive.
/// To completely disable the raycast target, use the property on Graphic instead.
/// </remarks>
public class IgnoreUiRaycastWhenInactive : MonoBehaviour, ICanvasRaycastFilter
{
    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        return this.gameObject.activeInHierarchy;
    }
}
