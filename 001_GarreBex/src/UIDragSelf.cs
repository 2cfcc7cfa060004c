/*
 * Drags a UI element by projecting the pointer onto its own rectangle's plane with the press
 * camera on each drag event. In precision mode the grab offset from OnBeginDrag keeps the element
 * from jumping; otherwise its pivot snaps under the pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDragSelf : BaseDrag
{
    private RectTransform m_rt;

    void Start()
    {
        m_rt = this.gameObject.GetComponent<RectTransform>();
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        // 当鼠标放在控件内部按下的时候，返回的world坐标转化为ugui坐标，返回给localPoint
        Vector3 worldPoint;
        // The offset is computed only in precision mode, and when the projection fails the
        // previous offset stays.
        if (m_isPrecision && RectTransformUtility.ScreenPointToWorldPointInRectangle(m_rt, eventData.position, eventData.pressEventCamera, out worldPoint))
        {
            this.offset = transform.position - worldPoint;
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (m_isPrecision)
        {
            Vector3 worldPoint = Vector3.zero;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_rt, eventData.position, eventData.pressEventCamera, out worldPoint))
            {
                // A failed projection leaves the element where it is for this event.
                m_rt.position = worldPoint + this.offset;
            }
        }
        else
        {
            // 当鼠标在移动的时候，同样获取到ugui坐标，返回给localPoint
            Vector3 worldPoint = Vector3.zero;
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_rt, eventData.position, eventData.pressEventCamera, out worldPoint))
            {
                m_rt.position = worldPoint;
            }
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
    }
}
