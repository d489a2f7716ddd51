/*
 * Makes a UI element follow the pointer during a drag: begin, drag and end all move its
 * RectTransform to the world point under the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class DragBall : MonoBehaviour, IBeginDragHandler, IDragHandler,IEndDragHandler
{
    public void OnBeginDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }
    private void SetDraggedPosition(PointerEventData eventData)
    {
        var rt = gameObject.GetComponent<RectTransform>();

        Vector3 globalMousePos;
        // If the screen point can't be mapped onto the rectangle's plane, the position is left
        // unchanged.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
        }
    }
}
