/*
 * Abstract base that ties a UI object to the EventSystem's begin-drag, drag and end-drag
 * callbacks, leaves all three to subclasses, and adds shared precision and offset settings.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class BaseDrag : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    public abstract void OnBeginDrag(PointerEventData eventData);

    public abstract void OnDrag(PointerEventData eventData);

    public abstract void OnEndDrag(PointerEventData eventData);

    [Header("是否精准拖拽！")]
    public bool m_isPrecision = true;

    [SerializeField]
    protected Vector3 offset = Vector3.zero;
}
