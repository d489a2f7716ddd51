/*
 * Draws a guidance mask around a target UI rect, in two ways. SetTarget centres the "mask" child
 * and the hand image on the target and sizes the mask from the target's size on the canvas. It
 * also passes the target to a GuidanceEventPenetrate on the same object. In pause mode a coroutine
 * shrinks the mask on unscaled time. Otherwise Update eases the size each frame with SmoothDamp.
 * Both paths start from ten times the final size and read the same offset fields, so SetTarget
 * must run before either path has anything to draw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BasicCircleGuidanceController : MonoBehaviour {
    public RectTransform Target;
    public GameObject ImgHand;
    private Vector3[] _corners = new Vector3[4];
    /// <summary>
    /// Found by name as a child in SetTarget and null until then; Update returns early while it is
    /// null.
    /// </summary>
    private Transform mask;
    private GuidanceEventPenetrate _eventPenetrate;
    /// <summary>
    /// Duration of the shrink in seconds, used by both the coroutine and SmoothDamp; SetTarget
    /// replaces it with its timer argument.
    /// </summary>
    private float _shrinkTime = 0.5f;
    private float _targetOffsetX;
    private float _targetOffsetY;
    private float _currentOffsetX;
    private float _currentOffsetY;
    private float _shrinkVelocityX;
    private float _shrinkVelocityY;
    private Coroutine mShrink;
    /// <summary>
    /// Chooses the coroutine path (true) or the Update path (false); Update does nothing while this
    /// is set.
    /// </summary>
    bool isPauseGame = false;//是否暂停游戏

    /// <summary>
    /// Passes a world point as the screen point and converts it into the canvas rect's local space.
    /// The camera is the Canvas object's own Camera component. Only distances between converted
    /// points are used, so an offset shared by all points cancels out.
    /// </summary>
    Vector2 WorldToCanvasPos(Canvas canvas, Vector3 world)
    {
        Vector2 screenP;
        RectTransformUtility.ScreenPointToLocalPointInRectangle (canvas.transform as RectTransform, world, canvas.GetComponent<Camera> (), out screenP);
        return screenP;
    }

    public void SetTarget(RectTransform target, bool isShowHand, bool isPauseGame, float timer = 0.5f) {   
        this.isPauseGame = isPauseGame;  
        Target = target; 
        _shrinkTime = timer; 

        ImgHand.SetActive(isShowHand);
        
        mask = transform.Find("mask");
        mask.position = target.position;
        ImgHand.transform.position = target.position;

        RectTransform maskRect = mask.GetComponent<RectTransform>();

        _eventPenetrate = GetComponent<GuidanceEventPenetrate>();
        if (_eventPenetrate != null)
        {
            _eventPenetrate.SetTarget(Target);
        }

        var canvas = GameObject.Find("CanvasMask").GetComponent<Canvas>();
        // Unity fills the corners in the order bottom-left, top-left, top-right, bottom-right, so
        // 0 to 3 spans the width and 0 to 1 spans the height.
        Target.GetWorldCorners(_corners);
        // The final size is 2.5 × half the edge, that is 1.25 × the edge: a 100 × 40 target gives
        // a 125 × 50 mask.
        _targetOffsetX = 2.5f * Vector2.Distance(WorldToCanvasPos(canvas, _corners[0]), WorldToCanvasPos(canvas, _corners[3])) / 2;
        _targetOffsetY = 2.5f * Vector2.Distance(WorldToCanvasPos(canvas, _corners[0]), WorldToCanvasPos(canvas, _corners[1])) / 2;

        // The animation starts ten times larger (1250 × 500 in the example above) and shrinks
        // towards the final size.
        _currentOffsetX = _targetOffsetX * 10;
        _currentOffsetY = _targetOffsetY * 10;
        maskRect.sizeDelta = new Vector2(_targetOffsetX, _targetOffsetY);

        // Stops a shrink still running from an earlier call, so two coroutines never write the
        // size at once.
        if (mShrink != null)
        {
            StopCoroutine(mShrink);
        }
        if (isPauseGame)
        {
            mShrink = StartCoroutine(StartShrink());
        }
    }
    /// <summary>
    /// Interpolates linearly from the start size to the final size over _shrinkTime. It steps on
    /// unscaled time, so it still advances when Time.timeScale is zero.
    /// </summary>
    IEnumerator StartShrink() {
        float lengthX = _currentOffsetX - _targetOffsetX;
        float lengthY = _currentOffsetY - _targetOffsetY;
        for (float i = 0; i < _shrinkTime; i += Time.unscaledDeltaTime) {
            float t = i / _shrinkTime;
            if (t >= 1.0f) {
                t = 1.0f;
            }
            float x = _currentOffsetX - lengthX * t;
            float y = _currentOffsetY - lengthY * t;
            Vector2 size = new Vector2(x, y);
            mask.GetComponent<RectTransform>().sizeDelta = size;
            yield return 0;
        }
        // The loop ends before t reaches 1, so this line sets the exact final size.
        mask.GetComponent<RectTransform>().sizeDelta = new Vector2(_targetOffsetX, _targetOffsetY);
    }
    void Update() {
        if(isPauseGame) {
            return;
        }
        if (Target == null) {
            return;
        }
        if (mask == null) {
            return;
        }
        // SmoothDamp steps on scaled time and keeps its velocity in the fields between frames.
        float x = Mathf.SmoothDamp(_currentOffsetX, _targetOffsetX, ref _shrinkVelocityX, _shrinkTime);
        float y = Mathf.SmoothDamp(_currentOffsetY, _targetOffsetY, ref _shrinkVelocityY, _shrinkTime);
        if (!Mathf.Approximately(x, _currentOffsetX)) {
            _currentOffsetX = x;
        }
        if (!Mathf.Approximately(y, _currentOffsetY)) {
            _currentOffsetY = y;
        }
        Vector2 size = new Vector2(_currentOffsetX, _currentOffsetY);
        mask.GetComponent<RectTransform>().sizeDelta = size;
    }

    /// <summary>
    /// Update stops resizing the mask once Target is null.
    /// </summary>
    public void ClearTaget() {
        Target = null;
    }

    private float _shrinkVelocity;

}
