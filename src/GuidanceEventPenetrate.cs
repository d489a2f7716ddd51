using UnityEngine;
using UnityEngine.UI;

public class GuidanceEventPenetrate : MonoBehaviour, ICanvasRaycastFilter {

    private RectTransform mTagrget;

    public void SetTarget(RectTransform target) {
        mTagrget = target;  
    }

    /// <summary>
    /// Blocks raycasts everywhere except over the target, so taps reach the highlighted control.
    /// With no target, everything is blocked.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) {
        if (mTagrget == null) { return true; }
        return !RectTransformUtility.RectangleContainsScreenPoint(mTagrget, sp, eventCamera);
    }
}
