/*
 * Drags a 3D object across the plane at its own depth from the main camera. OnBeginDrag raycasts
 * from the mouse against the object's layer. On a hit it enables dragging and records the object's
 * screen depth and the grab offset. OnDrag then maps the mouse to that depth and places the object
 * there, keeping the offset when m_isPrecision is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 模型自身拖拽脚本
/// </summary>
public class ModelDragSelf : BaseDrag
{
    private string LayerName; // 获取所在层名
    private Vector3 targetScreenPoint; // 目标在荧幕中的位置
    [SerializeField] private bool isDrag;

    void Start()
    {
        this.LayerName = LayerMask.LayerToName(gameObject.layer); // 获取所在层名
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (CheckGameObject())
        {
            // 鼠标在世界中的位置
            var mousePoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, this.targetScreenPoint.z);
            var worldMousePoint = Camera.main.ScreenToWorldPoint(mousePoint);

            // 偏移量
            offset = transform.position - worldMousePoint;
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (isDrag)
        {
            // The recorded screen z makes ScreenToWorldPoint land at the object's depth, so an
            // object at depth 10 is moved only within depth 10.
            var mousePoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, this.targetScreenPoint.z);
            var worldMousePoint = Camera.main.ScreenToWorldPoint(mousePoint);
            if (m_isPrecision)
            {
                transform.position = worldMousePoint + offset; // 目标的世界位置
            }
            else
            {
                // 不加偏移
                transform.position = worldMousePoint;
            }
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
    }

    private bool CheckGameObject()
    {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition); // 从摄像机发出到点击坐标的射线
        RaycastHit hit; // 接收碰撞信息
        // Any collider on that layer counts as a hit, not only this object's.
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, LayerMask.GetMask(LayerName))) // 在射线上发生了碰撞，并且碰撞对象所在的层包含在限制列表中
        {
            isDrag = true;
            Debug.DrawLine(ray.origin, hit.point); // 绘制一条连接两个不同的点的线
            this.targetScreenPoint = Camera.main.WorldToScreenPoint(transform.position); // 屏幕位置
            return true;
        }

        return false;
    }
}
