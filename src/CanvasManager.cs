/*
 * Converts screen positions, such as touches, into the space of the serialized canvas through its
 * world camera, and reads the reference resolution from the canvas's CanvasScaler.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasManager : Singleton<CanvasManager>
{
    [SerializeField]
    private Canvas m_Canvas;

    public Vector2 GetReferenceResolution()
    {
        CanvasScaler canvasScaler = m_Canvas.GetComponent<CanvasScaler>();
        return canvasScaler.referenceResolution;
    }

    public Vector2 GetConvertTouchPosition(Vector3 touchPosition)
    {
        Vector2 localTouchPosition;
        // The result is local to the canvas's own RectTransform, and GetTouchPosition turns it
        // into world space with TransformPoint.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(m_Canvas.transform as RectTransform, touchPosition, m_Canvas.worldCamera, out localTouchPosition);

        return localTouchPosition;
    }

    public Vector3 GetTouchPosition(Vector3 touchPosition)
    {
        Vector2 localTouchPosition = GetConvertTouchPosition(touchPosition);
        Vector3 globalTouchPosition = m_Canvas.transform.TransformPoint(localTouchPosition);

        return globalTouchPosition;
    }
}
