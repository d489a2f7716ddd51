/*
 * Lets UI clicks fall through this graphic inside the target rect while blocking them everywhere
 * else.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuidanceEventPenetrate : MonoBehaviour, ICanvasRaycastFilter {

    private RectTransform mTarget;

    public void SetTarget(RectTransform target) {
        mTarget = target;  
    }

    /// <summary>
    /// Returning false inside the target tells Unity this graphic is not hit there, so the click
    /// reaches what lies beneath. With no target it blocks every point.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) {
        if (mTarget == null) { return true; }
        return !RectTransformUtility.RectangleContainsScreenPoint(mTarget, sp, eventCamera);
    }
}
