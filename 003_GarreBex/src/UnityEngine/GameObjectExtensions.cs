/*
 * Extension methods for GameObject that mostly forward to the object's Transform, its children,
 * its renderers or its components, and return the same GameObject so calls can be chained. Most
 * methods first pass the receiver to CheckArgumentNull under their own name. The variants ending
 * in Gracefully instead log a warning and return null or nothing when the receiver is null. The
 * Delay variants schedule their work on a SmartTimer and return at once, so the change happens
 * later and reads the hierarchy as it is at that moment. Child queries walk either the direct
 * children, through the Transform enumerator, or the whole subtree, through
 * GetComponentsInChildren, while path and parent-chain helpers climb Transform.parent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GarreBex.Unity;
using GarreBex.Unity.Internal;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Component = UnityEngine.Component;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace UnityEngine
{
    /// <summary>
    /// 游戏物体扩展类。
    /// </summary>
    public static class GameObjectExtensions
    {
        #region LocalPosition
        /// <summary>
        /// 设置物体的局部坐标。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localPos">局部坐标。</param>
        /// <returns></returns>
        public static GameObject SetLocalPosition(this GameObject go, Vector3 localPos)
        {
            // The receiver is validated under this method's name before go.transform is touched.
            // The Transform extension of the same name does the actual write, and returning go
            // lets calls such as go.SetLocalPosition(p).SetLocalScale(1f) be chained.
            go.CheckArgumentNull("SetLocalPosition");
            go.transform.SetLocalPosition(localPos);
            return go;
        }

        /// <summary>
        /// 设置物体的局部坐标。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localPosX">局部坐标X分量。</param>
        /// <param name="localPosY">局部坐标Y分量。</param>
        /// <param name="localPosZ">局部坐标Z分量。</param>
        /// <returns></returns>
        public static GameObject SetLocalPosition(this GameObject go, float localPosX, float localPosY, float localPosZ)
        {
            // Same as the Vector3 overload, but the three components arrive separately and are
            // handed on to the Transform extension unchanged.
            go.CheckArgumentNull("SetLocalPosition");
            go.transform.SetLocalPosition(localPosX, localPosY, localPosZ);
            return go;
        }

        /// <summary>
        /// 设置物体的局部坐标的X分量。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="x">局部坐标X分量。</param>
        /// <returns></returns>
        public static GameObject SetLocalPositionX(this GameObject go, float x)
        {
            go.CheckArgumentNull("SetLocalPositionX");
            // Only the X component is handed on. Whether Y and Z keep their values is decided by
            // Transform.SetLocalPositionX.
            go.transform.SetLocalPositionX(x);
            return go;
        }

        /// <summary>
        /// 设置物体的局部坐标的Y分量。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="y">局部坐标的Y分量。</param>
        /// <returns></returns>
        public static GameObject SetLocalPositionY(this GameObject go, float y)
        {
            go.CheckArgumentNull("SetLocalPositionY");
            go.transform.SetLocalPositionY(y);
            return go;
        }

        /// <summary>
        /// 设置物体的局部坐标的Z分量。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localPosZ">局部坐标Z分量。</param>
        /// <returns></returns>
        public static GameObject SetLocalPositionZ(this GameObject go, float localPosZ)
        {
            go.CheckArgumentNull("SetLocalPositionZ");
            go.transform.SetLocalPositionZ(localPosZ);
            return go;
        }

        /// <summary>
        /// 重置局部坐标(本地零坐标)。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static GameObject LocalPositionIdentity(this GameObject go)
        {
            go.CheckArgumentNull("LocalPositionIdentity");
            // The reset is delegated to Transform.LocalPositionIdentity. Apart from that, the
            // object is returned as it was, like every setter here.
            go.transform.LocalPositionIdentity();
            return go;
        }

        /// <summary>
        /// 获取局部变换坐标。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static Vector3 GetLocalPosition(this GameObject go)
        {
            go.CheckArgumentNull("GetLocalPosition");
            // The value is read directly from the Transform, so it is relative to the current
            // parent and changes meaning if the object is reparented.
            return go.transform.localPosition;
        }
        #endregion

        #region LocalRotation
        /// <summary>
        /// 设置局部旋转。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localRotation">局部四元数旋转。</param>
        /// <returns></returns>
        public static GameObject SetLocalRotation(this GameObject go, Quaternion localRotation)
        {
            go.CheckArgumentNull("SetLocalRotation");
            // A Quaternion is passed as it is, so this path has no Euler conversion, unlike
            // SetLocalEulerAngles.
            go.transform.SetLocalRotation(localRotation);
            return go;
        }

        /// <summary>
        /// 本地旋转重置。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static GameObject LocalRotationIdentity(this GameObject go)
        {
            go.CheckArgumentNull("LocalRotationIdentity");
            go.transform.LocalRotationIdentity();
            return go;
        }

        /// <summary>
        /// 获取局部旋转。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static Quaternion GetLocalRotation(this GameObject go)
        {
            go.CheckArgumentNull("GetLocalRotation");
            // The quaternion is relative to the parent. For an object with no parent it equals the
            // world rotation returned by GetRotation.
            return go.transform.localRotation;
        }
        #endregion

        #region  LocalEulerAngles
        /// <summary>
        /// 设置局部欧拉角。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localAngle">本地欧拉角。</param>
        /// <returns></returns>
        public static GameObject SetLocalEulerAngles(this GameObject go, Vector3 localAngle)
        {
            go.CheckArgumentNull("SetLocalEulerAngles");
            // The vector of angles goes to the Transform extension. GetLocalEulerAngles reads back
            // Transform.localEulerAngles, which Unity reports in degrees.
            go.transform.SetLocalEulerAngles(localAngle);
            return go;
        }

        /// <summary>
        /// 设置局部欧拉角。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localAngleX">欧拉角x分量。</param>
        /// <param name="localAngleY">欧拉角y分量。</param>
        /// <param name="localAngleZ">欧拉角z分量。</param>
        /// <returns></returns>
        public static GameObject SetLocalEulerAngles(this GameObject go, float localAngleX, float localAngleY, float localAngleZ)
        {
            // Three-float form of the Vector3 overload. The components reach the Transform
            // extension in X, Y, Z order.
            go.CheckArgumentNull("SetLocalEulerAngles");
            go.transform.SetLocalEulerAngles(localAngleX, localAngleY, localAngleZ);
            return go;
        }

        /// <summary>
        /// 设置局部欧拉角。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localAngleX">欧拉角x分量。</param>
        /// <param name="localAngleY">欧拉角y分量。</param>
        /// <returns></returns>
        public static GameObject SetLocalEulerAngles(this GameObject go, float localAngleX, float localAngleY)
        {
            go.CheckArgumentNull("SetLocalEulerAngles");
            // Two-angle overload: only X and Y are passed on, and the Transform extension decides
            // what happens to Z.
            go.transform.SetLocalEulerAngles(localAngleX, localAngleY);
            return go;
        }

        /// <summary>
        /// 局部欧拉重置。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static GameObject LocalEulerAnglesIdentity(this GameObject go)
        {
            go.CheckArgumentNull("LocalEulerAnglesIdentity");
            // The reset is delegated to Transform.LocalEulerAnglesIdentity. Like the other
            // setters, it returns go for chaining.
            go.transform.LocalEulerAnglesIdentity();
            return go;
        }

        /// <summary>
        /// 设置局部欧拉角。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localAngleX">欧拉角X分量。</param>
        /// <returns></returns>
        public static GameObject SetLocalEulerAnglesX(this GameObject go, float localAngleX)
        {
            go.CheckArgumentNull("SetLocalEulerAnglesX");
            // Only the X angle is handed on; the other two angles are left to
            // Transform.SetLocalEulerAnglesX.
            go.transform.SetLocalEulerAnglesX(localAngleX);
            return go;
        }

        /// <summary>
        /// 设置局部欧拉角。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localAngleY">欧拉角Y分量。</param>
        /// <returns></returns>
        public static GameObject SetLocalEulerAnglesY(this GameObject go, float localAngleY)
        {
            go.CheckArgumentNull("SetLocalEulerAnglesY");
            go.transform.SetLocalEulerAnglesY(localAngleY);
            return go;
        }

        /// <summary>
        /// 设置局部欧拉角。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localAngleZ">欧拉角Z分量。</param>
        /// <returns></returns>
        public static GameObject SetLocalEulerAnglesZ(this GameObject go, float localAngleZ)
        {
            go.CheckArgumentNull("SetLocalEulerAnglesZ");
            go.transform.SetLocalEulerAnglesZ(localAngleZ);
            return go;
        }

        /// <summary>
        /// 获取局部欧拉角。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static Vector3 GetLocalEulerAngles(this GameObject go)
        {
            go.CheckArgumentNull("GetLocalEulerAngles");
            // Unity derives these angles from the stored rotation and reports them in the range 0
            // to 360. A value read back can therefore differ from the value that was set: for
            // example, -90 set on Y reads back as 270.
            return go.transform.localEulerAngles;
        }
        #endregion

        #region LocalScale
        /// <summary>
        /// 隐藏物体,通过设置scale为零使其隐藏。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static GameObject HideByScale(this GameObject go)
        {
            go.CheckArgumentNull("HideByScale");
            // A zero scale collapses the object, and through scale inheritance every child, to a
            // point. The object stays active, and its scripts and colliders keep existing.
            go.transform.SetLocalScale(Vector3.zero);
            return go;
        }

        /// <summary>
        /// 显示物体,通过设置scale为(1,1,1)使其显示。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static GameObject ShowByScale(this GameObject go)
        {
            go.CheckArgumentNull("ShowByScale");
            // This always writes (1,1,1). An object that had scale (2,2,2) before HideByScale
            // comes back at (1,1,1), not at its earlier size.
            go.transform.SetLocalScale(Vector3.one);
            return go;
        }

        /// <summary>
        /// 设置局部缩放。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localScale">本地缩放。</param>
        /// <returns></returns>
        public static GameObject SetLocalScale(this GameObject go, Vector3 localScale)
        {
            go.CheckArgumentNull("SetLocalScale");
            // Writes the full local scale vector through the Transform extension. Children inherit
            // the result multiplied into their own scale.
            go.transform.SetLocalScale(localScale);
            return go;
        }
        
        /// <summary>
        /// 设置局部缩放XYZ等值。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localPosXYZ">缩放XYZ统一值。</param>
        /// <returns></returns>
        public static GameObject SetLocalScale(this GameObject go, float localPosXYZ)
        {
            go.CheckArgumentNull("SetLocalScale");
            // One value scales all three axes: 2.5 becomes (2.5, 2.5, 2.5), and 0 gives the same
            // result as HideByScale.
            go.transform.SetLocalScale(Vector3.one*localPosXYZ);
            return go;
        }

        /// <summary>
        /// 设置局部缩放。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localPosX">缩放x分量。</param>
        /// <param name="localPosY">缩放y分量。</param>
        /// <param name="localPosZ">缩放z分量。</param>
        /// <returns></returns>
        public static GameObject SetLocalScale(this GameObject go, float localPosX, float localPosY, float localPosZ)
        {
            go.CheckArgumentNull("SetLocalScale");
            // Three separate factors go to the Transform extension, which allows non-uniform
            // scaling such as (1, 2, 1).
            go.transform.SetLocalScale(localPosX, localPosY, localPosZ);
            return go;
        }

        /// <summary>
        /// 设置局部缩放X分量。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localPosX">x轴量。</param>
        /// <returns></returns>
        public static GameObject SetLocalScaleX(this GameObject go, float localPosX)
        {
            go.CheckArgumentNull("SetLocalScaleX");
            go.transform.SetLocalScaleX(localPosX);
            return go;
        }

        /// <summary>
        /// 设置局部缩放y分量。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localPosY">y轴量。</param>
        /// <returns></returns>
        public static GameObject SetLocalScaleY(this GameObject go, float localPosY)
        {
            go.CheckArgumentNull("SetLocalScaleY");
            go.transform.SetLocalScaleY(localPosY);
            return go;
        }

        /// <summary>
        /// 设置局部缩放z分量。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="localPosZ">z轴量。</param>
        /// <returns></returns>
        public static GameObject SetLocalScaleZ(this GameObject go, float localPosZ)
        {
            go.CheckArgumentNull("SetLocalScaleZ");
            go.transform.SetLocalScaleZ(localPosZ);
            return go;
        }

        /// <summary>
        /// 局部缩放重置。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static GameObject LocalScaleIdentity(this GameObject go)
        {
            go.CheckArgumentNull("SetLocalScaleIdentity");
            // The reset of the local scale is done by Transform.LocalScaleIdentity.
            go.transform.LocalScaleIdentity();
            return go;
        }

        /// <summary>
        /// 获取本地缩放。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static Vector3 GetLocalScale(this GameObject go)
        {
            go.CheckArgumentNull("GetLocalScale");
            // Local scale only. It does not include the parents' scale, which Transform.lossyScale
            // would.
            return go.transform.localScale;
        }
        #endregion


        /// <summary>
        /// 变换坐标重置。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static GameObject Identity(this GameObject go)
        {
            go.CheckArgumentNull("Identity");
            // Identity and LocalIdentity both reset through Transform extensions, which define
            // whether world or local values are cleared.
            go.transform.Identity();
            return go;
        }
        
        /// <summary>
        /// 本地变换ZERO坐标重置。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static GameObject LocalIdentity(this GameObject go)
        {
            go.CheckArgumentNull("LocalIdentity");
            // Resets through Transform.LocalIdentity and returns the same object, so it can start
            // a chain of further setters.
            go.transform.LocalIdentity();
            return go;
        }

        #region Position
        /// <summary>
        /// 坐标设置。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="position">坐标值。</param>
        /// <returns></returns>
        public static GameObject SetPosition(this GameObject go, Vector3 position)
        {
            go.CheckArgumentNull("SetPosition");
            // Paired with GetPosition, which reads Transform.position in world space, so this
            // value is expected to be independent of the parent.
            go.transform.SetPosition(position);
            return go;
        }

        /// <summary>
        /// 坐标设置。
        /// </summary>
        /// <param name="go"></param>
        /// <param name="posX">坐标X值。</param>
        /// <param name="posY">坐标Y值。</param>
        /// <param name="posZ">坐标Z值。</param>
        /// <returns></returns>
        public static GameObject SetPosition(this GameObject go, float posX, float posY, float posZ)
        {
            go.CheckArgumentNull("SetPosition");
            // Component form of SetPosition(Vector3). All three values are passed on unchanged.
            go.transform.SetPosition(posX, posY, posZ);
            return go;
        }

        /// <summary>
        /// 坐标设置。
        /// </summary>
        /// <param name="go"></param>
        /// <param name="posX">坐标X值。</param>
        /// <param name="posY">坐标Y值。</param>
        /// <returns></returns>
        public static GameObject SetPosition(this GameObject go, float posX, float posY)
        {
            go.CheckArgumentNull("SetPosition");
            // Two-coordinate overload: only posX and posY are passed on, and the Transform
            // extension decides what happens to Z.
            go.transform.SetPosition(posX, posY);
            return go;
        }

        /// <summary>
        /// 物体坐标重置。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static GameObject PositionIdentity(this GameObject go)
        {
            go.CheckArgumentNull("PositionIdentity");
            // The reset is done by Transform.PositionIdentity; afterwards the receiver is
            // returned.
            go.transform.PositionIdentity();
            return go;
        }

        /// <summary>
        /// 设置坐标的X分量。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="posX">坐标X分量。</param>
        /// <returns></returns>
        public static GameObject SetPositionX(this GameObject go, float posX)
        {
            go.CheckArgumentNull("SetPositionX");
            // Single-component setter; how the remaining components are preserved is up to
            // Transform.SetPositionX.
            go.transform.SetPositionX(posX);
            return go;
        }

        /// <summary>
        /// 设置坐标的Y分量。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="posY">坐标Y分量。</param>
        /// <returns></returns>
        public static GameObject SetPositionY(this GameObject go, float posY)
        {
            go.CheckArgumentNull("SetPositionY");
            go.transform.SetPositionY(posY);
            return go;
        }

        /// <summary>
        /// 设置坐标的Z分量。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="posZ">坐标Z分量。</param>
        /// <returns></returns>
        public static GameObject SetPositionZ(this GameObject go, float posZ)
        {
            go.CheckArgumentNull("SetPositionZ");
            go.transform.SetPositionZ(posZ);
            return go;
        }
        
        /// <summary>
        /// 获取坐标。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static Vector3 GetPosition(this GameObject go)
        {
            go.CheckArgumentNull("GetPosition");
            // World position. It does not change when the object is moved under a different parent
            // with the world pose kept.
            return go.transform.position;
        }

        #endregion


        /// <summary>
        /// 旋转重置。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static GameObject RotationIdentity(this GameObject go)
        {
            go.CheckArgumentNull("RotationIdentity");
            // The reset is done by Transform.RotationIdentity, on the world rotation as opposed to
            // LocalRotationIdentity.
            go.transform.RotationIdentity();
            return go;
        }
        
        #region Rotation
        /// <summary>
        /// 四元数设置旋转角度。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="rotation">四元数。</param>
        /// <returns></returns>
        public static GameObject SetRotation(this GameObject go, Quaternion rotation)
        {
            go.CheckArgumentNull("SetRotation");
            // The world rotation is set from a quaternion, with no detour through Euler angles.
            go.transform.SetRotation(rotation);
            return go;
        }

        /// <summary>
        /// 获取四元数。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static Quaternion GetRotation(this GameObject go)
        {
            go.CheckArgumentNull("GetRotation");
            // World rotation, which is the parent's rotation combined with the local one.
            return go.transform.rotation;
        }
        #endregion


        #region EulerAngles
        /// <summary>
        /// 设置欧拉角。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="angle">欧拉角。</param>
        /// <returns></returns>
        public static GameObject SetEulerAngles(this GameObject go, Vector3 angle)
        {
            go.CheckArgumentNull("SetEulerAngles");
            // World Euler angles go to the Transform extension; GetEulerAngles reads them back
            // from Transform.eulerAngles.
            go.transform.SetEulerAngles(angle);
            return go;
        }

        /// <summary>
        /// 设置欧拉角度。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="angleX">x轴欧拉角度。</param>
        /// <param name="angleY">y轴欧拉角度。</param>
        /// <param name="angleZ">z轴欧拉角度。</param>
        /// <returns></returns>
        public static GameObject SetEulerAngles(this GameObject go, float angleX, float angleY, float angleZ)
        {
            go.CheckArgumentNull("SetEulerAngles");
            go.transform.SetEulerAngles(angleX, angleY, angleZ);
            return go;
        }

        /// <summary>
        /// 设置欧拉角度。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="angleX">x轴欧拉角度。</param>
        /// <param name="angleY">y轴欧拉角度。</param>
        /// <returns></returns>
        public static GameObject SetEulerAngles(this GameObject go, float angleX, float angleY)
        {
            go.CheckArgumentNull("SetEulerAngles");
            // Two-angle world overload: only X and Y are passed on.
            go.transform.SetEulerAngles(angleX, angleY);
            return go;
        }

        /// <summary>
        /// 欧拉角重置。
        /// </summary>
        /// <param name="go">物体本身。</param>
        public static GameObject EulerAnglesIdentity(this GameObject go)
        {
            go.CheckArgumentNull("EulerAnglesIdentity");
            // The reset is done by Transform.EulerAnglesIdentity.
            go.transform.EulerAnglesIdentity();
            return go;
        }

        /// <summary>
        /// 设置欧拉角度x分量。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="angleX">x轴欧拉角度。</param>
        /// <returns></returns>
        public static GameObject SetEulerAnglesX(this GameObject go, float angleX)
        {
            go.CheckArgumentNull("SetEulerAnglesX");
            // Only the X angle is passed on; the other axes are handled by
            // Transform.SetEulerAnglesX.
            go.transform.SetEulerAnglesX(angleX);
            return go;
        }

        /// <summary>
        /// 设置欧拉角度y分量。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="angleY">y轴欧拉角度。</param>
        /// <returns></returns>
        public static GameObject SetEulerAnglesY(this GameObject go, float angleY)
        {
            go.CheckArgumentNull("SetEulerAnglesY");
            go.transform.SetEulerAnglesY(angleY);
            return go;
        }

        /// <summary>
        /// 设置欧拉角度z分量。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="angleZ">z轴欧拉角度。</param>
        /// <returns></returns>
        public static GameObject SetEulerAnglesZ(this GameObject go, float angleZ)
        {
            go.CheckArgumentNull("SetEulerAnglesZ");
            go.transform.SetEulerAnglesZ(angleZ);
            return go;
        }

        /// <summary>
        /// 获取欧拉角度。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static Vector3 GetEulerAngles(this GameObject go)
        {
            go.CheckArgumentNull("GetEulerAngles");
            // World Euler angles in degrees, derived from the rotation. They wrap into 0 to 360
            // like GetLocalEulerAngles.
            return go.transform.eulerAngles;
        }
        #endregion


        /// <summary>
        /// 激活游戏物体。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns>该物体。</returns>
        public static GameObject Show(this GameObject go)
        {
            go.CheckArgumentNull("Show");
            // SetActive(true) sets only activeSelf. The object is active in the hierarchy only
            // when every ancestor is active as well.
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// 激活游戏物体(优雅租)。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns>该物体。</returns>
        public static GameObject ShowGracefully(this GameObject go)
        {
            // Unity's overloaded == also treats a destroyed object as null, so a destroyed
            // receiver logs this warning and returns null instead of reaching SetActive.
            if (go == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<GameObjectExtensions.ShowGracefully>");
                return null;
            }
            go.SetActive(true);
            return go;
        }

        /// <summary>
        /// 激活多个游戏物体。
        /// </summary>
        /// <param name="gos">游戏物体列表。</param>
        public static void Show(this GameObject[] gos)
        {
            gos.CheckArgumentNull("Show");
            // Each element gets SetActive(true) in array order.
            Array.ForEach(gos, x => x.SetActive(true));
        }

        /// <summary>
        /// 激活多个游戏物体。(优雅租)
        /// </summary>
        /// <param name="gos">游戏物体列表。</param>
        public static void ShowGracefully(this GameObject[] gos)
        {
            // A null array logs and returns; the individual elements are not checked before
            // SetActive.
            if (gos == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<GameObjectExtensions.ShowGracefully>");
                return;
            }
            Array.ForEach(gos, x => x.SetActive(true));
        }

        /// <summary>
        /// 延迟激活游戏物体。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="time">延迟的时间(秒钟)。</param>
        /// <returns>该物体。</returns>
        public static GameObject ShowDelay(this GameObject go, float time)
        {
            go.CheckArgumentNull("ShowDelay");
            // The lambda captures go and runs when the timer completes. The method returns go at
            // once, so code right after the call still sees the old active state.
            SmartTimer.Subscribe(time, false).OnComplete(()=>
            {
                go.SetActive(true);
            }).Start();
            return go;
        }

        /// <summary>
        /// 延迟激活游戏物体(优雅租)。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="time">延迟的时间(秒钟)。</param>
        /// <returns>该物体。</returns>
        public static GameObject ShowDelayGracefully(this GameObject go, float time)
        {
            // go is checked for null only now, when the timer is scheduled; the callback later
            // uses the same captured reference.
            if (go == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<GameObjectExtensions.ShowDelayGracefully>");
                return null;
            }
            SmartTimer.Subscribe(time, false).OnComplete(()=>
            {
                go.SetActive(true);
            }).Start();
            return go;
        }

        /// <summary>
        /// 停用游戏物体。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns>该物体。</returns>

        public static GameObject Hide(this GameObject go)
        {
            go.CheckArgumentNull("Hide");
            // Deactivating also takes every descendant out of the active hierarchy, so their
            // Update methods stop until the object is shown again.
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// 停用游戏物体。(优雅租)
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns>该物体。</returns>

        public static GameObject HideGracefully(this GameObject go)
        {
            // Null or destroyed receivers log a warning and give null back instead of being
            // deactivated.
            if (go == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<GameObjectExtensions.HideGracefully>");
                return null;
            }
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// 停用多个游戏物体。
        /// </summary>
        /// <param name="gos">游戏物体列表。</param>
        public static void Hide(this GameObject[] gos)
        {
            gos.CheckArgumentNull("Hide");
            Array.ForEach(gos, x =>
            {
                // Unity's bool conversion is false for null and for destroyed objects. Such
                // entries are skipped, and the remaining elements are still processed.
                if (x) x.SetActive(false);
            });
        }

        /// <summary>
        /// 停用多个游戏物体。(优雅租)
        /// </summary>
        /// <param name="gos">游戏物体列表。</param>
        public static void HideGracefully(this GameObject[] gos)
        {
            // A null array only logs; null entries inside a non-null array are skipped by the same
            // check as in Hide(GameObject[]).
            if (gos == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<GameObjectExtensions.HideGracefully>");
                return;
            }
            Array.ForEach(gos, x =>
            {
                if (x) x.SetActive(false);
            });
        }

        /// <summary>
        /// 延迟停用游戏物体。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="time">延迟的时间(秒钟)。</param>
        /// <returns>该物体。</returns>
        public static GameObject HideDelay(this GameObject go, float time)
        {
            go.CheckArgumentNull("HideDelay");
            // Deactivation happens when the timer completes, not now; go is returned straight
            // away.
            SmartTimer.Subscribe(time, false).OnComplete(()=>
            {
                go.SetActive(false);
            }).Start();
            return go;
        }
        
        
        /// <summary>
        /// 延迟停用游戏物体。(优雅租)
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="time">延迟的时间(秒钟)。</param>
        /// <returns>该物体。</returns>
        public static GameObject HideDelayGracefully(this GameObject go, float time)
        {
           if (go == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<GameObjectExtensions.HideDelayGracefully>");
                return null;
            }
           // Same scheduling as HideDelay, after a null check that logs instead of calling
           // CheckArgumentNull.
           SmartTimer.Subscribe(time, false).OnComplete(()=>
            {
                go.SetActive(false);
            }).Start();
            return go;
        }

        /// <summary>
        /// 显示此物体下面的所有子物体。
        /// </summary>
        /// <param name="go">物体本身。</param>
        public static void ShowChildren(this GameObject go)
        {
            // Logs and returns for a null or destroyed receiver; there is no return value to
            // chain.
            if (go == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<GameObjectExtensions.ShowChildren>");
                return;
            }

            // Enumerating a Transform yields only its direct children. Grandchildren keep their
            // own activeSelf, although they show once all their ancestors are active.
            foreach (Transform transform in go.transform)
            {
                transform.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 隐藏此物体下面的所有子物体。
        /// </summary>
        /// <param name="go">物体本身。</param>
        public static void HideChildren(this GameObject go)
        {
            if (go == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<GameObjectExtensions.HideChildren>");
                return;
            }

            // Only direct children are switched off. Deeper descendants become inactive in the
            // hierarchy through their parent, while their own activeSelf stays as it was.
            foreach (Transform transform in go.transform)
            {
                transform.gameObject.SetActive(false);
            }
        }
        #region 控制物体的Renderer组件

        /// <summary>
        /// 显示该物体以下的所有的Renderer。
        /// </summary>
        /// <param name="go">游戏物体本身。</param>
        public static GameObject ShowRendererUnderThis(this GameObject go)
        {
            go.CheckArgumentNull("ShowRendererUnderThis");
            // GetComponentsInChildren includes go's own Renderer. Called with no argument, it
            // skips components on inactive objects, so renderers under hidden branches are left
            // unchanged.
            foreach (var render in go.GetComponentsInChildren<Renderer>())
            {
                render.enabled = true;
            }
            return go;
        }

        /// <summary>
        /// 延迟秒数显示该物体以下所有的Renderer。
        /// </summary>
        /// <param name="go">游戏物体本身。</param>
        /// <param name="time">延迟的时间(秒钟)。</param>
        /// <returns>该物体。</returns>
        public static GameObject ShowRendererUnderThisDelay(this GameObject go, float time)
        {
            go.CheckArgumentNull("ShowRendererUnderThis");
            // The renderer list is gathered when the timer fires, not at this call, so renderers
            // added or removed during the delay are taken into account.
            SmartTimer.Subscribe(time, false).OnComplete(()=>
            {
                foreach (var render in go.GetComponentsInChildren<Renderer>())
                {
                    render.enabled = true;
                }
            }).Start();
            return go;
        }

        /// <summary>
        /// 显示该物体以下的所有的Renderer。(优雅租)
        /// </summary>
        /// <param name="go">游戏物体本身。</param>
        public static GameObject ShowRendererUnderThisGracefully(this GameObject go)
        {
            if (go == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<GameObjectExtensions.ShowRendererUnderThisGracefully>");
                return null;
            }
            // Same loop as ShowRendererUnderThis, reached only after the logged null check.
            foreach (var render in go.GetComponentsInChildren<Renderer>())
            {
                render.enabled = true;
            }
            return go;
        }

        /// <summary>
        /// 延迟秒数显示该物体以下所有的Renderer。(优雅租)
        /// </summary>
        /// <param name="go">游戏物体本身。</param>
        /// <param name="time">延迟的时间(秒钟)。</param>
        /// <returns>该物体。</returns>
        public static GameObject ShowRendererUnderThisDelayGracefully(this GameObject go, float time)
        {
            if (go == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<GameObjectExtensions.ShowRendererUnderThisGracefully>");
                return null;
            }
            // Scheduling happens only for a live receiver; the search for renderers still runs
            // when the timer fires.
            SmartTimer.Subscribe(time, false).OnComplete(()=>
            {
                foreach (var render in go.GetComponentsInChildren<Renderer>())
                {
                    render.enabled = true;
                }
            }).Start();
            return go;
        }

        /// <summary>
        /// 隐藏该物体以下的所有的Renderer。
        /// </summary>
        /// <param name="go">游戏物体本身。</param>
        public static GameObject HideRendererUnderThis(this GameObject go)
        {
            go.CheckArgumentNull("HideRendererUnderThis");
            // Disabling a Renderer stops it from being drawn but leaves the object active, so
            // colliders and scripts keep working, unlike Hide.
            foreach (var render in go.GetComponentsInChildren<Renderer>())
            {
                render.enabled = false;
            }

            return go;
        }

        /// <summary>
        /// 延迟秒数隐藏该物体以下所有的Renderer。
        /// </summary>
        /// <param name="go">游戏物体本身。</param>
        /// <param name="time">延迟的时间(秒钟)。</param>
        /// <returns>该物体。</returns>
        public static GameObject HideRendererUnderThisDelay(this GameObject go, float time)
        {
            go.CheckArgumentNull("HideRendererUnderThisDelay");
            // The renderers are collected and disabled when the timer completes; the current call
            // only schedules that work.
            SmartTimer.Subscribe(time, false).OnComplete(()=>
            {
                foreach (var render in go.GetComponentsInChildren<Renderer>())
                {
                    render.enabled = false;
                }
            }).Start();
            return go;
        }

        /// <summary>
        /// 隐藏该物体以下的所有的Renderer。(优雅租)
        /// </summary>
        /// <param name="go">游戏物体本身。</param>
        public static GameObject HideRendererUnderThisGracefully(this GameObject go)
        {
            if (go == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<GameObjectExtensions.HideRendererUnderThisGracefully>");
                return null;
            }
            // Same as HideRendererUnderThis, except that a null receiver logs and returns null.
            foreach (var render in go.GetComponentsInChildren<Renderer>())
            {
                render.enabled = false;
            }
            return go;
        }

        /// <summary>
        /// 延迟秒数隐藏该物体以下所有的Renderer。(优雅租)
        /// </summary>
        /// <param name="go">游戏物体本身。</param>
        /// <param name="time">延迟的时间(秒钟)。</param>
        /// <returns>该物体。</returns>
        public static GameObject HideRendererUnderThisDelayGracefully(this GameObject go, float time)
        {
            if (go == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<GameObjectExtensions.HideRendererUnderThisDelayGracefully>");
                return null;
            }
            // The delayed hide is scheduled only when go is non-null at call time.
            SmartTimer.Subscribe(time, false).OnComplete(()=>
            {
                foreach (var render in go.GetComponentsInChildren<Renderer>())
                {
                    render.enabled = false;
                }
            }).Start();
            return go;
        }

        #endregion

        #region Layer
        /// <summary>
        /// 设置物体Layer。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="layer">Layer值。</param>
        /// <returns>物体本身。</returns>
        public static GameObject SetLayer(this GameObject go, int layer)
        {
            go.CheckArgumentNull("SetLayer");
            // Only this object's layer changes; children keep theirs (see SetLayerUnderThis).
            go.layer = layer;
            return go;
        }

        /// <summary>
        /// 设置物体的Layer，包括所有子物体。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="layer">Layer值。</param>
        /// <returns>物体本身。</returns>
        public static GameObject SetLayerUnderThis(this GameObject go, int layer)
        {
            go.CheckArgumentNull("SetLayer");
            // ExecuteWithChildren visits go itself and every descendant, including inactive ones,
            // so the whole subtree ends on the same layer.
            go.ExecuteWithChildren(x=>
            {
                x.layer = layer;
            });
            return go;
        }

        /// <summary>
        /// 用名字设置物体Layer。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="layerName">Layer名字。</param>
        /// <returns>物体本身。</returns>
        public static GameObject SetLayer(this GameObject go, string layerName)
        {
            go.CheckArgumentNull("SetLayer");
            // LayerMask.NameToLayer returns -1 for a name that is not defined in the project's
            // layer settings.
            go.layer = LayerMask.NameToLayer(layerName);
            return go;
        }
        
        /// <summary>
        /// 用名字设置物体的Layer，包括所有子物体。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="layerName">Layer值。</param>
        /// <returns>物体本身。</returns>
        public static GameObject SetLayerUnderThis(this GameObject go, string layerName)
        {
            go.CheckArgumentNull("SetLayer");
            // The name is resolved once, before the traversal, so the lookup is not repeated for
            // every object in the subtree.
            var layerId = LayerMask.NameToLayer(layerName);
            go.ExecuteWithChildren(x =>
            {
                x.layer = layerId;
            });
            return go;
        }
        #endregion

        #region  Path
        /// <summary>
        /// 返回以hierarchy为路径的名字。
        /// </summary>
        /// <param name="gameObject">物体本身。</param>
        /// <param name="parentsFirst"><c>true</c> 父类first,<c>false</c> 子类first。</param>
        /// <returns>以hierarchy为路径的名字。</returns>
        public static string GetHierarchyPath(this GameObject gameObject, bool parentsFirst = true)
        {
            gameObject.CheckArgumentNull("GetHierarchyPath");
            if (gameObject == null) return "";
            // The path, including the order selected by parentsFirst, is built by the Transform
            // extension. GetObjectPath below builds a root-first path by itself.
            return gameObject.transform.GetHierarchyPath(parentsFirst);
        }
        #endregion

        #region  RectTransform
        /// <summary>
        /// 得到UGUI元素。
        /// </summary>
        /// <param name="gameObject">该物体本身。</param>
        /// <returns></returns>
        public static RectTransform GetRectTransform(this GameObject gameObject)
        {
            gameObject.CheckArgumentNull("GetRectTransform");
            // Returns null when the object has no RectTransform, which is the case for ordinary
            // non-UI objects.
            return gameObject.GetComponent<RectTransform>();
        }

       
        #endregion

        #region  Sync
        /// <summary>
        /// 同步状态。
        /// </summary>
        /// <typeparam name="T">组建类型。</typeparam>
        /// <param name="go">游戏物体本身。</param>
        /// <param name="desState">需要同步对象的状态。</param>
        public static void SyncTransform<T>(this GameObject go, T desState) where T : Component
        {
            // The component is used only to reach its GameObject, so any component on the target
            // gives the same result.
            go.SyncTransform(desState.gameObject);
        }

        /// <summary>
        /// 同步对象状态。
        /// </summary>
        /// <param name="go">游戏物体本身。</param>
        /// <param name="desState">需要同步对象的状态。</param>
        public static void SyncTransform(this GameObject go, GameObject desState)
        {
            // Remembers go's current parent so that go can be put back after the copy.
            GameObject originParent = go.GetParent();
            // Placing go under the target's parent makes its local values comparable with the
            // target's. SetParent(GameObject) keeps the world pose during the move, because
            // Transform.SetParent defaults worldPositionStays to true.
            go.SetParent(desState.GetParent());
            // With both objects under the same parent, copying local position, Euler angles and
            // scale gives go the target's pose. For example, a target at local (1,0,0) under P
            // puts go at the same world point as the target.
            go.SetLocalPosition(desState.GetLocalPosition());
            go.SetLocalEulerAngles(desState.GetLocalEulerAngles());
            go.SetLocalScale(desState.GetLocalScale());
            // Moving back keeps the world pose just copied, so go stays where the target is while
            // returning to its original parent. A null originParent puts it back at the scene
            // root.
            go.SetParent(originParent);
        }

        /// <summary>
        /// 复制对象状态（见 VisualTransform.CopyState）。
        /// </summary>
        public static Transform CopyState(this GameObject go)
        {
            // Thin wrapper. What gets copied, and how the returned Transform relates to go, is
            // defined by VisualTransform.CopyState.
            return VisualTransform.CopyState(go);
        }
        #endregion

        #region  Destroy
        /// <summary>
        /// 销毁该物体下面的所有的孩子。
        /// </summary>
        /// <param name="gameObject">物体本身。</param>
        public static GameObject DestroyAllChildren(this GameObject gameObject)
        {
            gameObject.CheckArgumentNull("DestroyAllChildren");

            // The count is read once, before any Destroy call.
            var childCount = gameObject.transform.childCount;

            for (int index = 0; index < childCount; index++)
            {
                // Object.Destroy defers the actual destruction to the end of the frame. The
                // children stay in place during the loop, so indexes 0 to childCount-1 address
                // each of them once.
                Object.Destroy(gameObject.transform.GetChild(index).gameObject);
            }

            return gameObject;
        }

        /// <summary>
        /// 销毁物体。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="action">销毁之后触发的方法。</param>
        public static void DestroyObject(this GameObject go, Action action)
        {
            // Destruction and the callback are handed to a DestroyHelper component obtained
            // through Unity3DUtility. DestroyHelper decides when the action runs.
            Unity3DUtility.GetOrAddComponent<DestroyHelper>().StartDestroy(go, action);
        }

        /// <summary>
        /// Same as DestroyObject, but targets the first T component on go. If go has no T,
        /// GetComponent returns null, and that null is what DestroyHelper receives.
        /// </summary>
        public static void DestroyComponent<T>(this GameObject go, Action action) where T : Component
        {
            Unity3DUtility.GetOrAddComponent<DestroyHelper>().StartDestroy(go.GetComponent<T>(), action);
        }
        #endregion

        #region  Clone

        /// <summary>
        /// 克隆物体。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static GameObject Clone(this GameObject go)
        {
            // A null or destroyed source gives null, with no warning.
            if (go == null) return null;
            // Instantiate without a parent creates the copy at the scene root, and Unity adds a
            // (Clone) suffix to its name.
            var gameObj = GameObject.Instantiate(go);
            // go.transform.parent is a Transform, so this call resolves to SetParent(GameObject,
            // Transform), which keeps the world pose. The next three lines then overwrite the
            // local values, so the clone matches the original exactly under their shared parent.
            gameObj.SetParent(go.transform.parent);
            gameObj.transform.localPosition = go.transform.localPosition;
            gameObj.transform.localRotation = go.transform.localRotation;
            gameObj.transform.localScale = go.transform.localScale;
            return gameObj;
        }
        #endregion

        #region Search Find

        /// <summary>
        /// 从子物体里面查找组件，名字匹配的第一个组件。
        /// </summary>
        /// <typeparam name="T">组件类型。</typeparam>
        /// <param name="gameObject">游戏对象。</param>
        /// <param name="name">名字。</param>
        /// <returns>找到的T类型组件对象。</returns>
        public static T Find<T>(this GameObject gameObject, string name) where T : Component
        {
            gameObject.CheckArgumentNull("Find<T>");
            // The search rules, such as direct child or path and first match, belong to
            // Transform.Find<T>.
            return gameObject.transform.Find<T>(name);
        }

        /// <summary>
        /// 从物体父链物体上找组件，寻找距离自身最近的组件。
        /// </summary>
        /// <typeparam name="T">组件类型。</typeparam>
        /// <param name="gameObject">游戏对象。</param>
        /// <returns>找到的T类型组件对象。</returns>
        public static T FindComponentInParentChain<T>(this GameObject gameObject) where T : Component
        {
            gameObject.CheckArgumentNull("FindInParents<T>");
            // Delegates to the Transform extension; FindComponentInParents further down is a
            // separate implementation that works on GameObject.
            return gameObject.transform.FindComponentInParentChain<T>();
        }
        
        /// <summary>
        /// 从子物体里面查找物体。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="name">名字匹配的物体。</param>
        /// <returns>找到的物体对象。</returns>
        public static GameObject FindGo(this GameObject go, string name)
        {
            go.CheckArgumentNull("FindGo");
            // Returns whatever Transform.FindGo resolves for name.
            return go.transform.FindGo(name);
        }

        #endregion

        #region Child

        /// <summary>
        /// 找到物体指定index位置的子物体。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="index">索引位置。</param>
        /// <returns>找到的第 index个子物体。</returns>
        public static GameObject GetChild(this GameObject go, int index)
        {
            go.CheckArgumentNull("GetChild");
            // index is passed straight to Transform.GetChild, so it must lie in 0 to childCount-1.
            var tran = go.transform.GetChild(index);
            return tran!= null?tran.gameObject:null;
        }
        #endregion

        #region Parent

        /// <summary>
        /// 设置物体的父节点。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="parent">目标父节点。</param>
        /// <returns></returns>
        public static void SetParent(this GameObject go, Transform parent)
        {
            go.CheckArgumentNull("SetParent");
            // Transform.SetParent with one argument keeps the world pose, so the local values
            // change to compensate for the new parent.
            go.transform.SetParent(parent);
        }

        /// <summary>
        /// 设置节点的父tran节点。
        /// </summary>
        /// <param name="gameObject">物体本身。</param>
        /// <param name="parentGo">目标父节点。为空时表示设置为根节点。</param>
        public static void SetParent(this GameObject gameObject, GameObject parentGo)
        {
            gameObject.CheckArgumentNull("SetParent");
            // A null parentGo becomes a null Transform, which detaches the object to the scene
            // root.
            gameObject.transform.SetParent(parentGo != null ? parentGo.transform : null);
        }

        /// <summary>
        /// 返回node父节点物体，如果没有则返回null。
        /// </summary>
        /// <param name="gameObject">物体本身。</param>
        /// <returns></returns>

        public static GameObject GetParent(this GameObject gameObject)
        {
            gameObject.CheckArgumentNull("GetParent");
            // Null for a root object. SyncTransform relies on this, so that restoring a root
            // object passes null back to SetParent.
            return gameObject.transform.parent != null?gameObject.transform.parent.gameObject:null;
        }

        /// <summary>
        /// 取得节点最顶层父节点。
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        public static GameObject GetTop(this GameObject gameObject)
        {
            gameObject.CheckArgumentNull("GetTop");
            var tran = gameObject.transform;
            // Climbs one parent per step until it reaches a Transform with no parent. For
            // Root/Panel/Button called on Button, the loop visits Panel, then Root, and stops at
            // Root.
            while (tran.parent != null)
            {
                tran = tran.parent;
            }

            // tran starts at the receiver's own transform and moves only to non-null parents, so
            // an object with no parent returns itself.
            return tran != null?tran.gameObject:null;
        }
        #endregion


        #region  TransformArray
        /// <summary>
        /// 将游戏物体列表转换为变换数组。
        /// </summary>
        /// <param name="gos">游戏物体列表。</param>
        /// <returns>变换数组。</returns>
        public static Transform[] ToTransformArray(this GameObject[] gos)
        {
            gos.CheckArgumentNull("ToTransformArray");
            // The result has the same length and order as gos; each element's transform is read at
            // once.
            return Array.ConvertAll(gos, x => x.transform);
        }


        /// <summary>
        /// 将游戏物体列表转换为位置数组。
        /// </summary>
        /// <param name="gos"></param>
        /// <returns></returns>
        public static Vector3[] ToPositionArray(this GameObject[] gos)
        {
            gos.CheckArgumentNull("ToPositionArray");
            // World positions are captured now. Vector3 is a value type, so later moves do not
            // change the returned array.
            return Array.ConvertAll(gos, x => x.transform.position);
        }

        /// <summary>
        /// 转换为局部坐标数组。
        /// </summary>
        /// <param name="gos"></param>
        /// <returns></returns>
        public static Vector3[] ToLocalPositionArray(this GameObject[] gos)
        {
            gos.CheckArgumentNull("ToLocalPositionArray");
            // Each entry is relative to its own element's parent, so entries from different
            // parents are not in one shared space.
            return Array.ConvertAll(gos, x => x.transform.localPosition);
        }

        /// <summary>
        ///  将游戏物体列表转换为旋转数组。
        /// </summary>
        /// <param name="gos"></param>
        /// <returns></returns>
        public static Quaternion[] ToRotationArray(this GameObject[] gos)
        {
            gos.CheckArgumentNull("ToRotationArray");
            // World rotations in input order, copied as values at the time of the call.
            return Array.ConvertAll(gos, x => x.transform.rotation);
        }

        /// <summary>
        /// 转换为局部旋转数组。
        /// </summary>
        /// <param name="gos"></param>
        /// <returns></returns>
        public static Quaternion[] ToLocalRotationArray(this GameObject[] gos)
        {
            gos.CheckArgumentNull("ToLocalRotationArray");
            return Array.ConvertAll(gos, x => x.transform.localRotation);
        }

        /// <summary>
        /// 将游戏物体列表转换为欧拉角数组。
        /// </summary>
        /// <param name="gos"></param>
        /// <returns></returns>
        public static Vector3[] ToEulerAnglesArray(this GameObject[] gos)
        {
            gos.CheckArgumentNull("ToEulerAnglesArray");
            // World Euler angles in input order, each in the 0 to 360 range Unity reports.
            return Array.ConvertAll(gos, x => x.transform.eulerAngles);
        }

        /// <summary>
        /// 转换为局部欧拉角数组。
        /// </summary>
        /// <param name="gos"></param>
        /// <returns></returns>
        public static Vector3[] ToLocalEulerAnglesArray(this GameObject[] gos)
        {
            gos.CheckArgumentNull("ToLocalEulerAnglesArray");
            // Local Euler angles, each relative to its own element's parent.
            return Array.ConvertAll(gos, x => x.transform.localEulerAngles);
        }
        #endregion

        #region ObjectSize
        /// <summary>
        /// 获取物体的体积大小。
        /// </summary>
        /// <param name="go">该物体本身。</param>
        /// <returns></returns>
        public static float GetObjectSize(this GameObject go)
        {
            go.CheckArgumentNull("GetObjectSize");
           
            // The first Collider found on the object is measured; its bounds are in world space.
            Collider coll = go.GetComponent<Collider>();
            // A disabled collider reports empty bounds. Its enabled state is therefore saved, the
            // collider is switched on for the measurement, and the state is restored afterwards.
            bool isEnabled = coll.enabled;
            if(!isEnabled)
                coll.enabled = true;
            
            // The size is the length of the bounding-box diagonal: a box 2 by 2 by 1 gives sqrt(4
            // + 4 + 1) = 3.
            float tempSize = Vector3.Distance(coll.bounds.max, coll.bounds.min);
            
            if (!isEnabled)
                coll.enabled = false;

            return tempSize;
        }
        #endregion

        #region Material
        /// <summary>
        /// 获取物体颜色。
        /// </summary>
        /// <param name="go">该物体本身。</param>
        /// <returns></returns>
        public static Color GetMaterialColor(this GameObject go)
        {
            // Renderer.material returns this renderer's own material instance and creates it from
            // the shared material on first access, so even this read can add a material copy.
            var render = go.GetComponent<Renderer>();
            // A missing renderer gives default(Color), which is (0,0,0,0), transparent black.
            if (render == null) return default(Color);
            return render.material.color;
        }


        /// <summary>
        /// 设置颜色。
        /// </summary>
        /// <param name="go">游戏物体本身。</param>
        /// <param name="color">颜色。</param>
        public static void SetMaterialColor(this GameObject go, Color color)
        {
            var render = go.GetComponent<Renderer>();
            if (render == null) return;
            // In the editor, the per-renderer instance is changed and the material asset is left
            // alone. In a build, sharedMaterial is changed, which affects every renderer that uses
            // that material.
            if(Application.isEditor)
                render.material.color = color;
            else
                render.sharedMaterial.color = color;
        }

        
        /// <summary>
        /// 获取材质球。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static Material GetMaterial(this GameObject go)
        {
            var render = go.GetComponent<Renderer>();
            // Also goes through Renderer.material, so the caller gets an instance that belongs to
            // this renderer alone.
            return render == null ? null : render.material;
        }


        /// <summary>
        /// 设置材质球。
        /// </summary>
        /// <param name="go">物体本唐。</param>
        /// <param name="material">材质球。</param>
        public static void SetMaterial(this GameObject go, Material material)
        {
            var render = go.GetComponent<Renderer>();
            if (render == null) return;
             // Same editor and build split as SetMaterialColor: the material property is assigned
             // in the editor, sharedMaterial in a build.
             if(Application.isEditor)
                 render.material=material;
             else
                render.sharedMaterial = material;

        }
        #endregion


        /// <summary>
        /// 获取或添加组件（有则获取，没有则添加）。
        /// </summary>
        /// <typeparam name="T">组件类型。</typeparam>
        /// <param name="go">游戏物体。</param>
        /// <returns>组件对象。</returns>
        public static T GetOrAddComponent<T>(this GameObject go) where T : Component
        {
            // Calls the same helper as the overload below, with a null callback.
            return Unity3DUtility.GetOrAddComponent<T>(go, null);
        }

        /// <summary>
        /// 获取或添加组件，并对其调用 add。
        /// </summary>
        public static T GetOrAddComponent<T>(this GameObject go, Action<T> add) where T : Component
        {
            // Unity3DUtility.GetOrAddComponent decides whether add runs only for a newly added
            // component or for an existing one too.
            return Unity3DUtility.GetOrAddComponent<T>(go, add);
        }


        #region Collection
        /// <summary>
        /// 游戏物体列表排序。
        /// </summary>
        /// <param name="gos">游戏物体列表。</param>
        /// <param name="axis">排序轴向。</param>
        public static void Sort(this GameObject[] gos, Axis axis)
        {
            // Sorts gos in place with the comparer for the chosen axis; any other Axis value
            // returns with the array unchanged. Array.Sort is not stable, so objects with equal
            // keys may change places.
            switch (axis)
            {
                case Axis.X:
                    Array.Sort(gos, new GameObjectXComparer());
                    break;
                case Axis.Y:
                    Array.Sort(gos, new GameObjectYComparer());
                    break;
                case Axis.Z:
                    Array.Sort(gos, new GameObjectZComparer());
                    break;
                default:
                    return;
            }
        }
        #endregion

        /// <summary>
        /// 加上坐标
        /// </summary>
        /// <param name="go">物体本身</param>
        /// <param name="delta">加上的坐标.</param>
        /// <param name="isLocal">是否是本地坐标.</param>
        /// <returns></returns>
        public static Vector3 AddPosition(this GameObject go,Vector3 delta, bool isLocal=true)
        {
            // Delegates to the Transform extension and returns its result. isLocal defaults to
            // true unless false is passed.
            return go.transform.AddPosition(delta,isLocal);
        }

        /// <summary>
        /// 加上角度
        /// </summary>
        /// <param name="go">物体本身</param>
        /// <param name="delta">加上的角度.</param>
        /// <param name="isLocal">是否是本地坐标.</param>
        /// <returns></returns>
        public static Vector3 AddAngle(this GameObject go, Vector3 delta, bool isLocal = true)
        {
            // Same pattern as AddPosition, for angles; the returned vector comes from
            // Transform.AddAngle.
            return go.transform.AddAngle(delta, isLocal);
        }

        /// <summary>
        /// 获取首层子物体的组件.
        /// </summary>
        /// <typeparam name="T">组建类型.</typeparam>
        /// <param name="go">物体本身.</param>
        /// <param name="includeInactive">查找时是否包含不激活的物体.</param>
        /// <returns>找到的组件</returns>
        public static T GetComponentInFirstChildren<T>(this GameObject go,bool includeInactive) where T : Component
        {
            // Only direct children are checked, in sibling order. The winner is the first child
            // that has a T and is active itself, or the first child with a T at all when
            // includeInactive is true.
            foreach (Transform childNode in go.transform)
            {
                var child = childNode.GetComponent<T>();
                if (child != null)
                {
                    // activeSelf ignores the parents, so a child that is switched on under an
                    // inactive go still counts as active here.
                    if (childNode.gameObject.activeSelf || includeInactive)
                        return child;
                }
            }
            // default(T) is null, because T is a Component type.
            return default(T);
        }

        /// <summary>
        /// 获取首层子物体的组件.
        /// </summary>
        /// <typeparam name="T">组建类型.</typeparam>
        /// <param name="go">物体本身.</param>
        /// <param name="includeInactive">查找时是否包含不激活的物体.</param>
        /// <returns>组件的数组</returns>
        public static T[] GetComponentsInFirstChildren<T>(this GameObject go,bool includeInactive) where T : Component
        {
            // ToArray runs the lazy iterator to the end at once, so the array reflects the
            // children as they are at this call.
            return GetComponentsInFirstChildrenIEnum<T>(go,includeInactive).ToArray();
        }

        /// <summary>
        /// 获取首层子物体的组件.
        /// </summary>
        /// <typeparam name="T">组件类型.</typeparam>
        /// <param name="go">物体本身.</param>
        /// <param name="includeInactive">查找时是否包含不激活的物体.</param>
        /// <returns>组件的迭代器</returns>
        private static IEnumerable<T> GetComponentsInFirstChildrenIEnum<T>(this GameObject go, bool includeInactive) where T:Component
        {
            // Iterator method: nothing runs until the result is enumerated, and the children are
            // read as the enumeration proceeds.
            foreach (Transform childNode in go.transform)
            {
                var child = childNode.GetComponent<T>();
                if (child != null)
                {
                    // Same filter as GetComponentInFirstChildren, written out in full. Inactive
                    // children pass only with includeInactive, active ones always. Only the first
                    // T of each child, from GetComponent, is yielded.
                    if(!childNode.gameObject.activeSelf)
                    {
                        if(includeInactive)
                            yield return child;
                    }
                    else
                        yield return child;
                }
                    
            }
        }

        /// <summary>
        /// 遍历自身的子物体.
        /// </summary>
        /// <param name="go">物体本身.</param>
        /// <returns>子物体的数组</returns>
        public static Transform[] GetFirstChildren(this GameObject go)
        {
            // Collects the direct children through the Transform enumerator into a list.
            // GetChildren below instead sizes an array from childCount. Both return sibling order.
            List<Transform> children=new List<Transform>();
            foreach (Transform childNode in go.transform)
            {
                children.Add(childNode);
            }
            return children.ToArray();
        }

        /// <summary>
        /// 从物体的所有孩子里面查找名字匹配的所有物体(最前面的'/'需要省略)。
        /// </summary>
        /// <param name="go">执行查找的物体。</param>
        /// <param name="name">名字，支持路径。</param>
        /// <returns>找到的物体。</returns>
        public static GameObject[] FindAllFromChildren(this GameObject go, string name)
        {
            // GetComponentsInChildren<Transform>(true) lists go itself and every descendant,
            // inactive ones included, so go can match too. Names are compared with exact,
            // case-sensitive equality.
            return go == null
                ? new GameObject[0]
                : Array.ConvertAll(
                    Array.FindAll(go.GetComponentsInChildren<Transform>(true), x => x.name == name),
                    x => x.gameObject);
        }

        /// <summary>
        /// 从物体孩子里面查找名字满足前缀要求的所有物体。
        /// </summary>
        /// <param name="go">执行查找的物体。</param>
        /// <param name="prefix">名字前缀。</param>
        /// <returns>满足前缀要求的物体。</returns>
        public static GameObject[] FindAllFromChildrenWithPrefix(this GameObject go, string prefix)
        {
            // A null receiver yields an empty array rather than null, as in the other Find and
            // Match helpers.
            if (go == null) return new GameObject[0];
            var all = go.GetComponentsInChildren<Transform>(true);
            if (all.Length == 0) return new GameObject[0];
            // StartsWith with an empty prefix is true for every name, so "" returns go and all of
            // its descendants.
            var sorted = all.FindAll(x => x.name.StartsWith(prefix));
            // Exits early when nothing matched; the copy loop below would otherwise produce the
            // same empty array.
            if (sorted.Count() == 0) return new GameObject[0];
            var list = new List<GameObject>();
            foreach (var trans in sorted)
            {
                list.Add(trans.gameObject);
            }
            return list.ToArray();
        }

        /// <summary>
        /// 从物体的所有孩子里面查找名字匹配的所有物体(最前面的'/'需要省略)。
        /// </summary>
        /// <param name="go">执行查找的物体。</param>
        /// <param name="name">名字，支持路径。</param>
        /// <returns>找到的物体。</returns>
        public static GameObject[] FindAllFromFirstChildren(this GameObject go, string name)
        {
            if (go == null) return new GameObject[0];
            var list = new List<GameObject>();
            // Only direct children are compared, by exact name. Several children can share a name,
            // so the result may hold more than one object.
            foreach (Transform firstChild in go.transform)
            {
                if (firstChild.name == name)
                {
                    list.Add(firstChild.gameObject);
                }
            }

            return list.ToArray();
        }


        /// <summary>
        /// 从物体首层物体里面查找名字包含所有物体的。
        /// </summary>(名字只要包含字符，算匹配)
        /// <param name="go">执行查找的物体。</param>
        /// <param name="pattern">模式字符串。</param>
        /// <returns>匹中的物体。</returns>
        public static GameObject[] MatchAllFormFirstChildren(this GameObject go, string pattern)
        {
            if (go == null) return new GameObject[0];
            var list = new List<GameObject>();
            foreach (Transform firstChild in go.transform)
            {
                // Contains is a case-sensitive substring test: the pattern "Btn" matches
                // "StartBtn" and "Btn_2" but not "btn".
                if (firstChild.name.Contains(pattern))
                    list.Add(firstChild.gameObject);
            }

            return list.ToArray();
        }

        /// <summary>
        /// 从物体首层物体里面查找名字包含所有物体的。(名字只要包含字符，算匹配)
        /// </summary>
        /// <param name="go">执行查找的物体。</param>
        /// <param name="pattern">模式字符串。</param>
        /// <returns>匹中的物体。</returns>
        public static GameObject MatchFormFirstChildren(this GameObject go, string pattern)
        {
            // Returns the first direct child, in sibling order, whose name contains pattern, or
            // null. An empty pattern matches the first child.
            if (go == null) return null;
            foreach (Transform firstChild in go.transform)
            {
                if (firstChild.name.Contains(pattern))
                    return firstChild.gameObject;
            }

            return null;
        }

        /// <summary>
        /// 从物体的所有孩子(孙子可以有)里面查找名字包含所有物体的。(名字只要包含字符，算匹配)
        /// </summary>
        /// <param name="go">执行查找的物体。</param>
        /// <param name="pattern">模式字符串。</param>
        /// <returns>匹中的物体。</returns>
        public static GameObject[] MatchAllFromChildren(this GameObject go, string pattern)
        {
            // Covers the whole subtree, including inactive objects and go itself, filtered by
            // substring.
            return go == null
                ? new GameObject[0]
                : Array.ConvertAll(Array.FindAll(go.GetComponentsInChildren<Transform>(true), x => x.name.Contains(pattern)), x => x.gameObject);
        }

        /// <summary>
        /// 从物体的所有孩子第一层里面查找名字包含所有物体的。(名字只要包含字符，算匹配)
        /// </summary>
        /// <param name="go">执行查找的物体。</param>
        /// <param name="pattern">模式字符串。</param>
        /// <returns>匹中的物体。</returns>
        public static GameObject MatchFromFirstChildren(this GameObject go, string pattern)
        {
            // First direct child whose name contains pattern, or null when none does or go is
            // null.
            if (go == null) return null;
            foreach (Transform firstChild in go.transform)
            {
                if (firstChild.name.Contains(pattern))
                    return firstChild.gameObject;
            }

            return null;
        }

        /// <summary>
        /// 查找物体的父链物体。
        /// </summary>
        /// <param name="go">执行查找的物体。</param>
        /// <param name="isContainSelf">父链物体中是否包含自身。默认包含自身。</param>
        /// <returns>父链物体列表。</returns>
        public static GameObject[] GetUpChain(this GameObject go, bool isContainSelf = true)
        {
            if (go == null)
                return new GameObject[0];
            var tempList = new List<GameObject>();
            var tempTransform = go.transform;
            // Example for Root/Panel/Button, called on Button: with isContainSelf the loop
            // collects Button, Panel, Root; without it, Panel, Root.
            if (isContainSelf)
            {
                do
                {
                    // Add self.
                    tempList.Add(tempTransform.gameObject);
                    tempTransform = tempTransform.parent;
                } while (tempTransform != null);
            }
            else
            {
                // Starts from the parent, so a root object called with isContainSelf false gives
                // an empty array.
                while (tempTransform.parent != null)
                {
                    tempTransform = tempTransform.parent;
                    tempList.Add(tempTransform.gameObject);
                }
            }

            // Reversing turns the leaf-to-root collection into root-first order, giving Root,
            // Panel, Button or Root, Panel.
            tempList.Reverse();

            return tempList.ToArray();
        }

        /// <summary>
        /// 遍历所有孩子，对所有孩子执行某个方法。
        /// </summary>
        /// <param name="go">执行的游戏物体。</param>
        /// <param name="action">要执行的语句。</param>
        public static void ExecuteWithChildren(this GameObject go, Action<GameObject> action)
        {
            if (go == null) return;

            // Includes go itself and inactive descendants. action is invoked directly, so a null
            // action raises a NullReferenceException on the first call.
            Array.ForEach(go.GetComponentsInChildren<Transform>(true), x => action(x.gameObject));
        }

        /// <summary>
        /// 对所有的孩子执行某个方法不包含首层物体。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <param name="action">要执行的语句。</param>
        public static void ExecuteWithFirstChildren(this GameObject go, Action<GameObject> action)
        {
            // Only direct children are visited, and each child's GameObject is passed to action
            // through InvokeGracefully.
            if (go != null)
                foreach (Transform firstChild in go.transform)
                {
                    if (firstChild != go)
                        action.InvokeGracefully(firstChild.gameObject);
                }
        }


        /// <summary>
        /// Builds a root-first path of names joined by '/', for example Root/Panel/Button. Returns
        /// an empty string for null.
        /// </summary>
        public static string GetObjectPath(this GameObject go)
        {
            if (go == null) return "";
            var tmpPath = new List<string>();
            var tmpTransform = go.transform;
            do
            {
                // Climbs from the receiver to the root and collects names leaf first; the Reverse
                // below puts the root first.
                tmpPath.Add(tmpTransform.name);
                tmpTransform = tmpTransform.parent;
            } while (tmpTransform != null);

            tmpPath.Reverse();
            // string.Join adds no leading slash, so a root object named Root yields just "Root".
            return string.Join("/", tmpPath.ToArray());
        }


        /// <summary>
        /// 从物体父链物体上找组件，寻找距离自身最近的组件。
        /// </summary>
        /// <typeparam name="T">组件类型。</typeparam>
        /// <param name="go">游戏对象。</param>
        /// <returns>找到的T类型组件对象。</returns>
        public static T FindComponentInParents<T>(this GameObject go) where T : Component
        {
            if (go == null)
                return null;

            // The receiver is checked first, so a T on go itself is returned before any parent is
            // looked at.
            var t = go.GetComponent<T>();
            if (t != null)
                return t;

            // The loop body is empty; the work is in the step clause, which reads T from iter and
            // then moves iter up. The condition stops the loop once a T is found or the top has
            // been checked. For Button under Panel under Root, it checks Panel, then Root, then
            // stops with iter null.
            for (var iter = go.transform.parent; iter != null && t == null; t = iter.gameObject.GetComponent<T>(), iter = iter.parent)
            {

            }

            return t;
        }

        /// <summary>
        /// 获取游戏物体的所有孩子。
        /// </summary>
        /// <param name="go">执行的游戏物体。</param>
        /// <returns>孩子列表。</returns>
        public static GameObject[] GetChildren(this GameObject go)
        {
            // The array is sized from childCount and filled by index in sibling order. An object
            // with no children gives an empty array.
            var childArray = new GameObject[go.transform.childCount];
            for (int i = 0; i < go.transform.childCount; i++)
            {
                childArray[i] = go.transform.GetChild(i).gameObject;
            }
            return childArray;
        }

        /// <summary>
        /// 判断该物体是否只挂在T组件。
        /// </summary>
        /// <param name="go">物体本身。</param>
        /// <returns></returns>
        public static bool IsOnlyAttach<T>(this GameObject go) where T:Component
        {
            if (go == null)
                return false;
            // GetComponents<Component> always includes the object's Transform or RectTransform, so
            // two entries mean the transform plus exactly one other component.
            var array = go.GetComponents<Component>();
            if (array.Length>2)
            {
                return false;
            }
            // Exact type match: a component whose type is a subclass of T does not count. With T
            // set to Transform, an object that carries only its Transform also returns true.
            return Array.Exists(array, com => com.GetType() == typeof (T));
        }

    }
}
