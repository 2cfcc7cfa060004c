/*
 * Marker for a curve point: the mouse can drag it, and while fllowTarget is set each Update moves
 * it onto that target's position inside the canvas, overriding the drag.
 */
using UnityEngine;

public class LineControlPoint : MonoBehaviour
{
    public Transform fllowTarget;
    public RectTransform canvas;
    void OnMouseDrag()
    {
        // A canvas marker's position is in screen pixels, as DrawLine reads it.
        transform.position = Input.mousePosition;
    }
    // Use this for initialization
    void Start()
    {
        if (gameObject.layer == LayerMask.NameToLayer("UI"))
        {
            // canvas is assigned only for markers on the UI layer, and GetUIPos needs it in both
            // branches.
            canvas = transform.root.GetComponent<RectTransform>();
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (fllowTarget != null)
        {
            transform.localPosition = GetUIPos(fllowTarget);
        }
    }
    Vector2 GetUIPos(Transform go)
    {
        Vector3 screenPoint = Vector3.zero;
        if (go.gameObject.layer == LayerMask.NameToLayer("UI"))
        {
            // Adds local positions up the parent chain to canvas, ignoring parent scale and
            // rotation; the target must sit under canvas.
            while (go != canvas.transform)
            {
                screenPoint += go.localPosition;
                go = go.parent;
            }
        }
        else
        {
            screenPoint = Camera.main.WorldToScreenPoint(go.position);
            Vector2 localPoint = Vector2.zero;
            UnityEngine.RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.root as RectTransform, screenPoint, canvas.GetComponent<Canvas>().worldCamera, out localPoint);
            screenPoint = localPoint;
        }
        return screenPoint;
    }
}
