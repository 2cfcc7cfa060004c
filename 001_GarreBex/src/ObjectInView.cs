using System;
using UnityEngine;

/// <summary>
/// isCheck 为 true 时检测物体是否在主摄像机视野内；离开视野时隐藏物体，调用 onHide 并停止检测。
/// </summary>
public class ObjectInView : MonoBehaviour
{
    public Action onHide;

    public bool isCheck;

    private void Update()
    {
        if (!isCheck || Camera.main == null)
            return;
        if (InView(Camera.main))
            return;
        isCheck = false;
        gameObject.SetActive(false);
        onHide.InvokeGracefully();
    }

    /// <summary>
    /// In view when the renderers' centre (or the position, with none) projects inside the viewport in front of the camera.
    /// </summary>
    private bool InView(Camera cam)
    {
        var renderer = GetComponentInChildren<Renderer>();
        var point = cam.WorldToViewportPoint(renderer != null ? renderer.bounds.center : transform.position);
        return point.z > 0 && point.x >= 0 && point.x <= 1 && point.y >= 0 && point.y <= 1;
    }
}
