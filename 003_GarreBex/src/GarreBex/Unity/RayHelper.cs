using GarreBex.CSharp;
using UnityEngine;

namespace GarreBex.Unity
{
    /// <summary>
    ///     射线投射助手
    /// </summary>
    public static class RayHelper
    {
        /// <summary>
        ///     射线检测
        /// </summary>
        /// <param name="camera">需要射线的摄像机</param>
        /// <param name="hitInfo">返回投射到的碰撞体信息</param>
        /// <param name="layerMask">需要射线的层</param>
        /// <returns>
        /// true 命中 false 没命中
        /// </returns>
        public static bool RayCheck(Camera camera, out RaycastHit hitInfo, int layerMask = Physics.DefaultRaycastLayers)
        {
            // A null camera falls back to Camera.main, so callers passing null need a camera
            // tagged MainCamera in the scene.
            if (camera == null) camera = Camera.main;

            var ray = camera.ScreenPointToRay(Input.mousePosition);
            // The Raycast result is not used; a hit is judged by whether hitInfo received a
            // collider. Infinite range means any collider on the masked layers can be hit.
            Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, layerMask);
            if (hitInfo.collider != null)
                return true;
            return false;
        }

        /// <summary>
        ///     射线检测(默认主相机进行检测)
        /// </summary>
        /// <param name="hitInfo">返回投射到的碰撞体信息</param>
        /// <param name="layerMask">需要射线的层</param>
        /// <returns>
        /// true 命中 false 没命中
        /// </returns>
        public static bool RayCheck(out RaycastHit hitInfo, int layerMask = Physics.DefaultRaycastLayers)
        {
            // Passes null so the first overload substitutes Camera.main.
            return RayCheck(null, out hitInfo, layerMask);
        }

        /// <summary>
        ///     射线检测
        /// </summary>
        /// <param name="camera">需要射线的摄像机</param>
        /// <param name="layerMask">需要射线的层</param>
        /// <returns>
        /// 命中点的Transform 没命中时为null
        /// </returns>
        public static Transform RayCheck(Camera camera, int layerMask = Physics.DefaultRaycastLayers)
        {
            RaycastHit hitInfo;
            // The transform is read only on a hit, when hitInfo.collider is known to be non-null.
            if (RayCheck(camera, out hitInfo, layerMask))
                return hitInfo.collider.transform;
            return null;
        }
    }
}
