/*
 * Adds fluent extension methods on Transform for reading and writing local and world position,
 * rotation, Euler angles and scale, for showing or hiding objects at once or after a delay, and
 * for searching, walking and clearing the child hierarchy, plus Renderer material access and axis
 * sorting of Transform arrays. Most setters first pass the transform to
 * TransformExtensionsAuxiliary.CheckArgumentNull, then write one property and return the same
 * transform so calls can be chained. Single-axis setters copy the current vector, change one
 * component and assign the copy back, because Unity hands these vectors out as struct copies. The
 * Gracefully methods and most search methods answer a null transform with a warning, null or an
 * empty array instead. The delayed variants leave the activation to a SmartTimer completion
 * callback, so the change happens after the method has returned.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using GarreBex.Unity;

namespace UnityEngine
{
    /// <summary>
    /// <see cref="UnityEngine.Transform"/> 相关的扩展方法。
    /// </summary>
    internal static class TransformExtensionsAuxiliary
    {
        /// <summary>
        /// 检查参数<paramref name="transform"/>是否为null。
        /// 若为空则抛出异常。
        /// </summary>
        /// <param name="transform">要检查的对象</param>
        /// <param name="methodName">发生异常的方法名称</param>
        public static void CheckArgumentNull(Transform transform, string methodName)
        {
            // Prefixes the method name with the class name, so a failure reported by the shared
            // helper names the call as, for example, TransformExtensions.SetPosition, and names
            // the argument as transform.
            GarreBex.CSharp.CommonExceptionHelper.CheckArgumentNull(transform, "TransformExtensions." + methodName, "transform");
        }
    }

    /// <summary>
    /// <see cref="UnityEngine.Transform"/> 相关的扩展方法。
    /// </summary>
    public static class TransformExtensions
    {
        // ---------------------------------
        // transform.localPosition 相关
        // ---------------------------------
        /// <summary>
        /// localPosition, localRotation, localScale三个状态归位
        /// 即localPosition = Vector3.zero; localRotation = Quaternion.identity; localScale = Vector3.one;
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform LocalIdentity(this Transform transform)
        {
            // All three writes are relative to the parent, so for a child of a moved, rotated or
            // scaled parent the world position, rotation and lossy scale become the parent's own,
            // not the world identity.
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "LocalIdentity");
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            // Returning the same instance is what lets calls chain, for example
            // t.LocalIdentity().SetLocalPositionY(2).
            return transform;
        }

        /// <summary>
        /// 设定this的localPosition
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localPos">Local position.</param>
        public static Transform SetLocalPosition(this Transform transform, Vector3 localPos)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalPosition");
            transform.localPosition = localPos;
            return transform;
        }

        /// <summary>
        /// 设定this的localPosition。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localPosX">Local position x.</param>
        /// <param name="localPosY">Local position y.</param>
        /// <param name="localPosZ">Local position z.</param>
        public static Transform SetLocalPosition(this Transform transform, float localPosX, float localPosY, float localPosZ)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalPosition");
            transform.localPosition = new Vector3(localPosX, localPosY, localPosZ);
            return transform;
        }

        /// <summary>
        /// 设定this的localPosition,其y、z与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="x">Local position x.</param>
        public static Transform SetLocalPositionX(this Transform transform, float x)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalPositionX");
            // localPosition returns a copy of the Vector3 struct, so assigning
            // transform.localPosition.x directly would not compile; the copy is edited and written
            // back whole. Example: (1,2,3) with x = 5 becomes (5,2,3).
            var pos = transform.localPosition;
            pos.x = x;
            transform.localPosition = pos;
            return transform;
        }

        /// <summary>
        /// 设定this的localPosition,其x、z与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="y">Local position y.</param>
        public static Transform SetLocalPositionY(this Transform transform, float y)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalPositionY");
            // Same copy, edit and write-back as the x setter; without the final assignment the
            // change would only reach the local copy.
            var pos = transform.localPosition;
            pos.y = y;
            transform.localPosition = pos;
            return transform;
        }

        /// <summary>
        /// 设定this的localPosition,其x、y与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localPosZ">Local position z.</param>
        public static Transform SetLocalPositionZ(this Transform transform, float localPosZ)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalPositionZ");
            var pos = transform.localPosition;
            pos.z = localPosZ;
            transform.localPosition = pos;
            return transform;
        }

        /// <summary>
        /// localPosition归位，即localPosition = Vector3.zero;
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform LocalPositionIdentity(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "LocalPositionIdentity");
            // Places the object on its parent's pivot; with no parent this is the world origin.
            transform.localPosition = Vector3.zero;
            return transform;
        }

        /// <summary>
        /// 取得this的localPosition。
        /// </summary>
        /// <returns>this的localPosition。</returns>
        /// <param name="transform">This transform.</param>
        public static Vector3 GetLocalPosition(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "GetLocalPosition");
            // Gives the same value as transform.localPosition; what this adds is the null check,
            // which reports GetLocalPosition as the failing call.
            return transform.localPosition;
        }

        // ---------------------------------
        // transform.localRotation 相关
        // ---------------------------------
        /// <summary>
        /// 设定this的localRotation
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localRotation">Local rotation.</param>
        public static Transform SetLocalRotation(this Transform transform, Quaternion localRotation)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalRotation");
            // localRotation and localEulerAngles describe the same stored rotation, so this also
            // changes what localEulerAngles reports afterwards.
            transform.localRotation = localRotation;
            return transform;
        }

        /// <summary>
        /// localRotation归位，即localRotation = Quaternion.identity;
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform LocalRotationIdentity(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "LocalRotationIdentity");
            // Identity relative to the parent: afterwards the object faces exactly the way its
            // parent faces, whatever rotation the parent has.
            transform.localRotation = Quaternion.identity;
            return transform;
        }

        /// <summary>
        /// 取得this的localRotation。
        /// </summary>
        /// <returns>this的localRotation。</returns>
        /// <param name="transform">This transform.</param>
        public static Quaternion GetLocalRotation(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "GetLocalRotation");
            return transform.localRotation;
        }

        // ---------------------------------
        // transform.localEulerAngles 相关
        // ---------------------------------
        /// <summary>
        /// 设定this的localEulerAngles
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localAngle">Local euler angles.</param>
        public static Transform SetLocalEulerAngles(this Transform transform, Vector3 localAngle)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalEulerAngles");
            // Unity turns the angles into a rotation, so reading localEulerAngles back gives
            // values between 0 and 360 and can give an equivalent but different triple; for
            // example -10 comes back as 350.
            transform.localEulerAngles = localAngle;
            return transform;
        }

        /// <summary>
        /// 取得this的localEulerAngles。
        /// </summary>
        /// <returns>this的localEulerAngles。</returns>
        /// <param name="transform">This transform.</param>
        public static Vector3 GetLocalEulerAngles(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "GetLocalEulerAngles");
            // The returned angles are derived from the stored rotation, so they need not match the
            // numbers last passed to a setter.
            return transform.localEulerAngles;
        }

        /// <summary>
        /// 设定this的局部欧拉角。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localAngleX">局部角度x.</param>
        /// <param name="localAngleY">局部角度y.</param>
        /// <param name="localAngleZ">局部角度z.</param>
        public static Transform SetLocalEulerAngles(this Transform transform, float localAngleX, float localAngleY, float localAngleZ)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalEulerAngles");
            transform.localEulerAngles = new Vector3(localAngleX, localAngleY, localAngleZ);
            return transform;
        }

        /// <summary>
        /// 设定this的局部欧拉角，Z轴与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localAngleX">局部角度x.</param>
        /// <param name="localAngleY">局部角度y.</param>
        public static Transform SetLocalEulerAngles(this Transform transform, float localAngleX, float localAngleY)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalEulerAngles");
            // z is taken from the angles as Unity reports them now, not from the last call, so
            // after a rotation that Unity reports as a different but equivalent triple the kept z
            // can differ from the z once set.
            var newAngles = transform.localEulerAngles;
            newAngles.x = localAngleX;
            newAngles.y = localAngleY;
            transform.localEulerAngles = newAngles;
            return transform;
        }

        /// <summary>
        /// LocalEulerAngles归位，即transform.localEulerAngles = Vector3.zero;
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform LocalEulerAnglesIdentity(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "LocalEulerAnglesIdentity");
            // Same result as setting localRotation to Quaternion.identity.
            transform.localEulerAngles = Vector3.zero;
            return transform;
        }

        /// <summary>
        /// 设定this的局部欧拉角,其y、z与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localAngleX">局部角度x</param>
        public static Transform SetLocalEulerAnglesX(this Transform transform, float localAngleX)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalEulerAnglesX");
            // Only x is replaced in the reported triple. Example: after SetLocalEulerAngles(100,
            // 0, 0) Unity can report (80, 180, 180); SetLocalEulerAnglesX(0) then writes (0, 180,
            // 180), not (0, 0, 0).
            var newAngles = transform.localEulerAngles;
            newAngles.x = localAngleX;
            transform.localEulerAngles = newAngles;
            return transform;
        }

        /// <summary>
        /// 设定this的局部欧拉角,其x、z与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localAngleY">局部角度y.</param>
        public static Transform SetLocalEulerAnglesY(this Transform transform, float localAngleY)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalEulerAnglesY");
            // Same read-then-replace as the x variant; for an object turned only about y, the
            // reported x and z are 0, so this behaves as a plain yaw set.
            var newAngles = transform.localEulerAngles;
            newAngles.y = localAngleY;
            transform.localEulerAngles = newAngles;
            return transform;
        }

        /// <summary>
        /// 设定this的局部欧拉角,其x、y与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localAngleZ">局部角度z.</param>
        public static Transform SetLocalEulerAnglesZ(this Transform transform, float localAngleZ)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalEulerAnglesZ");
            // Only z is replaced; for an object whose reported x and y are 0 this sets its roll in
            // the local XY plane.
            var newAngles = transform.localEulerAngles;
            newAngles.z = localAngleZ;
            transform.localEulerAngles = newAngles;
            return transform;
        }

        // ---------------------------------
        // transform.localScale 相关
        // ---------------------------------
        /// <summary>
        /// 0缩放。隐藏效果。
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform HideByScale(this Transform transform)
        {
            // The object stays active, so its components keep running; only its size drops to
            // zero, and children inherit the zero scale through their parent.
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetZeroLocalScale");
            transform.localScale = Vector3.zero;
            return transform;
        }

        /// <summary>
        /// 1缩放。显示效果。
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform ShowByScale(this Transform transform)
        {
            // The previous scale is not stored anywhere, so this always restores (1,1,1); an
            // object that was scaled to (2,2,2) before HideByScale comes back at (1,1,1).
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetOneLocalScale");
            transform.localScale = Vector3.one;
            return transform;
        }

        /// <summary>
        /// 设定this的localScale
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localScale">Local scale.</param>
        public static Transform SetLocalScale(this Transform transform, Vector3 localScale)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalScale");
            transform.localScale = localScale;
            return transform;
        }

        /// <summary>
        /// 设定this的localScale
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localPosXYZ">三个轴统一的缩放值。</param>
        public static Transform SetLocalScale(this Transform transform, float localPosXYZ)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalScale");
            // Uniform scale: 2 gives (2,2,2), 0 gives the same result as HideByScale, and a
            // negative value mirrors the object on all three axes.
            transform.localScale = Vector3.one * localPosXYZ;
            return transform;
        }

        /// <summary>
        /// 设定this的localScale。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localPosX">Local scale x.</param>
        /// <param name="localPosY">Local scale y.</param>
        /// <param name="localPosZ">Local scale z.</param>
        public static Transform SetLocalScale(this Transform transform, float localPosX, float localPosY, float localPosZ)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalScale");
            // Reads the current scale but then replaces all three components, so the result equals
            // new Vector3(localPosX, localPosY, localPosZ).
            var scale = transform.localScale;
            scale.x = localPosX;
            scale.y = localPosY;
            scale.z = localPosZ;
            transform.localScale = scale;
            return transform;
        }

        /// <summary>
        /// 设定this的localScale,其y、z与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localPosX">Local scale x.</param>
        public static Transform SetLocalScaleX(this Transform transform, float localPosX)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalScaleX");
            // Read-modify-write on the struct copy, as with the position setters; for example
            // (2,2,2) with x = 1 becomes (1,2,2).
            var scale = transform.localScale;
            scale.x = localPosX;
            transform.localScale = scale;
            return transform;
        }

        /// <summary>
        /// 设定this的localScale,其z、x与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localPosY">Local scale y.</param>
        public static Transform SetLocalScaleY(this Transform transform, float localPosY)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalScaleY");
            var scale = transform.localScale;
            scale.y = localPosY;
            transform.localScale = scale;
            return transform;
        }

        /// <summary>
        /// 设定this的localScale,其x、y与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="localPosZ">Local scale z.</param>
        public static Transform SetLocalScaleZ(this Transform transform, float localPosZ)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalScaleZ");
            // Only z changes; a value of 0 flattens the object along its own local z axis while x
            // and y keep their scale.
            var scale = transform.localScale;
            scale.z = localPosZ;
            transform.localScale = scale;
            return transform;
        }

        /// <summary>
        /// localscale归位，即localscale = Vector3.one;
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform LocalScaleIdentity(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetLocalScaleIdentity");
            // Writes the same value as ShowByScale; the two differ only in the name given to the
            // null check.
            transform.localScale = Vector3.one;
            return transform;
        }

        // ---------------------------------
        // transform.position 相关
        // ---------------------------------
        /// <summary>
        /// position, rotation, localScale三个状态归位
        /// 即position = Vector3.zero; rotation = Quaternion.identity; localScale = Vector3.one;
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform Identity(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "Identity");
            // position and rotation are world-space here, but scale stays local because Unity's
            // lossyScale cannot be assigned; a child therefore still inherits its parent's scale
            // after this call.
            transform.position = Vector3.zero;
            transform.rotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            return transform;
        }

        /// <summary>
        /// 设定this的position
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="position">Position.</param>
        public static Transform SetPosition(this Transform transform, Vector3 position)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetPosition");
            // Unity converts the world position into the localPosition needed under the current
            // parent, so the parent is not changed.
            transform.position = position;
            return transform;
        }

        /// <summary>
        /// 取得this的position。
        /// </summary>
        /// <returns>this的position。</returns>
        /// <param name="transform">This transform.</param>
        public static Vector3 GetPosition(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "GetPosition");
            return transform.position;
        }

        /// <summary>
        /// 设定this的position。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="posX">Position x.</param>
        /// <param name="posY">Position y.</param>
        /// <param name="posZ">Position z.</param>
        public static Transform SetPosition(this Transform transform, float posX, float posY, float posZ)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetPosition");
            transform.position = new Vector3(posX, posY, posZ);
            return transform;
        }

        /// <summary>
        /// 设定this的position, 其中z轴与当前一致
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="posX">Position x.</param>
        /// <param name="posY">Position y.</param>
        public static Transform SetPosition(this Transform transform, float posX, float posY)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetPosition");
            // Keeps the current world z. Example: position (1,2,-10) with (5,6) becomes (5,6,-10).
            var pos = transform.position;
            pos.x = posX;
            pos.y = posY;
            transform.position = pos;
            return transform;
        }

        /// <summary>
        /// position归位，即position = Vector3.zero;
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform PositionIdentity(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "PositionIdentity");
            // Moves to the world origin regardless of the parent; the localPosition becomes
            // whatever offset cancels the parent's placement.
            transform.position = Vector3.zero;
            return transform;
        }

        /// <summary>
        /// 设定this的position, y,z轴与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="posX">Position x.</param>
        public static Transform SetPositionX(this Transform transform, float posX)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetPositionX");
            // World-space counterpart of SetLocalPositionX; under a rotated parent, changing only
            // world x can change several components of localPosition.
            var pos = transform.position;
            pos.x = posX;
            transform.position = pos;
            return transform;
        }

        /// <summary>
        /// 设定this的position, x,z轴与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="posY">Position y.</param>
        public static Transform SetPositionY(this Transform transform, float posY)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetPositionY");
            var pos = transform.position;
            pos.y = posY;
            transform.position = pos;
            return transform;
        }

        /// <summary>
        /// 设定this的position, x,y轴与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="posZ">Position z.</param>
        public static Transform SetPositionZ(this Transform transform, float posZ)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetPositionZ");
            // Only world z changes; x and y are copied from the current world position first.
            var pos = transform.position;
            pos.z = posZ;
            transform.position = pos;
            return transform;
        }

        // ---------------------------------
        // transform.rotation 相关
        // ---------------------------------
        /// <summary>
        /// Identities the rotation.
        /// </summary>
        /// <returns>The rotation.</returns>
        /// <param name="transform">Transform.</param>
        public static Transform RotationIdentity(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "RotationIdentity");
            // World reset: the object lines up with the world axes whatever the parent's rotation,
            // unlike LocalRotationIdentity, which lines it up with the parent.
            transform.rotation = Quaternion.identity;
            return transform;
        }

        /// <summary>
        /// 设定this的rotation
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="rotation">Rotation.</param>
        public static Transform SetRotation(this Transform transform, Quaternion rotation)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetRotation");
            transform.rotation = rotation;
            return transform;
        }

        /// <summary>
        /// 取得this的rotation。
        /// </summary>
        /// <returns>this的rotation。</returns>
        /// <param name="transform">This transform.</param>
        public static Quaternion GetRotation(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "GetRotation");
            return transform.rotation;
        }

        // ---------------------------------
        // transform.eulerAngles 相关
        // ---------------------------------
        /// <summary>
        /// 设定this的eulerAngles
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="angle">Angle.</param>
        public static Transform SetEulerAngles(this Transform transform, Vector3 angle)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetEulerAngles");
            // The world angles are turned into a rotation, so reading eulerAngles back gives
            // values between 0 and 360 and possibly a different but equivalent triple.
            transform.eulerAngles = angle;
            return transform;
        }

        /// <summary>
        /// 取得this的eulerAngles。
        /// </summary>
        /// <returns>this的eulerAngles。</returns>
        /// <param name="transform">This transform.</param>
        public static Vector3 GetEulerAngles(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "GetEulerAngles");
            return transform.eulerAngles;
        }

        /// <summary>
        /// 设定this的欧拉角。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="angleX">角度x.</param>
        /// <param name="angleY">角度y.</param>
        /// <param name="angleZ">角度z.</param>
        public static Transform SetEulerAngles(this Transform transform, float angleX, float angleY, float angleZ)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetEulerAngles");
            transform.eulerAngles = new Vector3(angleX, angleY, angleZ);
            return transform;
        }

        /// <summary>
        /// 设定this的欧拉角，Z轴与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="angleX">角度x.</param>
        /// <param name="angleY">角度y.</param>
        public static Transform SetEulerAngles(this Transform transform, float angleX, float angleY)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetEulerAngles");
            // x and y are replaced in the world angles as Unity reports them now, so the kept z is
            // the reported value; the note on SetLocalEulerAnglesX about equivalent triples
            // applies here in world space.
            var newAngles = transform.eulerAngles;
            newAngles.x = angleX;
            newAngles.y = angleY;
            transform.eulerAngles = newAngles;
            return transform;
        }

        /// <summary>
        /// 角度归位，即transform.eulerAngles = Vector3.zero;
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform EulerAnglesIdentity(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "EulerAnglesIdentity");
            // Same effect as RotationIdentity.
            transform.eulerAngles = Vector3.zero;
            return transform;
        }

        /// <summary>
        /// 设定this的欧拉角,其y、z与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="angleX">角度x.</param>
        public static Transform SetEulerAnglesX(this Transform transform, float angleX)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetEulerAnglesX");
            // Works on the reported world triple, so after a tilt past 90 degrees about x the y
            // and z kept here can be the equivalent values Unity reports rather than the ones set.
            var eulerAngles = transform.eulerAngles;
            eulerAngles.x = angleX;
            transform.eulerAngles = eulerAngles;
            return transform;
        }

        /// <summary>
        /// 设定this的欧拉角,其x、z与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="angleY">Angle y.</param>
        public static Transform SetEulerAnglesY(this Transform transform, float angleY)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetEulerAnglesY");
            // Turning an object about the vertical axis this way keeps x and z as reported; with
            // no x or z tilt those stay 0.
            var eulerAngles = transform.eulerAngles;
            eulerAngles.y = angleY;
            transform.eulerAngles = eulerAngles;
            return transform;
        }

        /// <summary>
        /// 设定this的欧拉角,其x、y与当前一致。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="angleZ">角度z.</param>
        public static Transform SetEulerAnglesZ(this Transform transform, float angleZ)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetEulerAnglesZ");
            var eulerAngles = transform.eulerAngles;
            eulerAngles.z = angleZ;
            transform.eulerAngles = eulerAngles;
            return transform;
        }

        // ---------------------------------
        // 补充 相关
        // ---------------------------------
        /// <summary>
        /// 取得this的全局缩放。
        /// </summary>
        /// <returns>this的全局缩放。</returns>
        /// <param name="transform">This transform.</param>
        public static Vector3 GetLossyScale(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "GetLossyScale");
            // lossyScale combines the scales of all parents; under rotated parents with
            // non-uniform scale it cannot express skew and is only approximate, which is also why
            // Unity does not allow assigning it.
            return transform.lossyScale;
        }

        /// <summary>
        /// 显示this对应的物体。
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform Show(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "Show");
            // SetActive(true) only sets this object's own flag; if a parent is inactive the object
            // stays hidden and activeInHierarchy stays false.
            transform.gameObject.SetActive(true);
            return transform;
        }

        /// <summary>
        /// 显示this对应的物体。
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform ShowGracefully(this Transform transform)
        {
            // Unity's == also treats destroyed objects as null, so a destroyed transform logs a
            // warning and returns null here; chained calls after it receive null.
            if (transform == null) {
                Debug.LogWarning("Param is null From : ExtensionMethod<TransformExtensions.ShowGracefully>");
                return null;
            }
            transform.gameObject.SetActive(true);
            return transform;
        }

        /// <summary>
        /// 延迟一段时间显示this对应的物体。
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform ShowDelay(this Transform transform, float time)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "ShowDelay");
            // Returns at once; the object is activated later by the timer's completion callback,
            // which is attached before Start is called. The lambda captures transform, so it acts
            // on the object passed in.
            SmartTimer.Subscribe(time, false).OnComplete(() => { transform.gameObject.SetActive(true); }).Start();
            return transform;
        }

        /// <summary>
        /// 延迟一段时间显示this对应的物体。
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform ShowDelayGracefully(this Transform transform, float time)
        {
            if (transform == null) {
                Debug.LogWarning("Param is null From : ExtensionMethod<TransformExtensions.ShowDelayGracefully>");
                return null;
            }
            // The null check runs when the timer is scheduled; the callback reads
            // transform.gameObject directly when it fires.
            SmartTimer.Subscribe(time, false).OnComplete(() => { transform.gameObject.SetActive(true); }).Start();
            return transform;
        }

        /// <summary>
        /// 隐藏this对应的物体。
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform Hide(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "Hide");
            // Deactivating also makes all children inactive in the hierarchy, and Unity calls
            // OnDisable on the object's enabled behaviours.
            transform.gameObject.SetActive(false);
            return transform;
        }

        /// <summary>
        /// 隐藏this对应的物体。
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform HideGracefully(this Transform transform)
        {
            if (transform == null) {
                Debug.LogWarning("Param is null From : ExtensionMethod<TransformExtensions.HideGracefully>");
                return null;
            }
            transform.gameObject.SetActive(false);
            return transform;
        }

        /// <summary>
        /// 延迟一段时间隐藏this对应的物体。
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform HideDelay(this Transform transform, float time)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "HideDelay");
            // Scheduled the same way as ShowDelay; when a ShowDelay and a HideDelay are both
            // pending on one object, the callback that fires last decides its final state.
            SmartTimer.Subscribe(time, false).OnComplete(() => { transform.gameObject.SetActive(false); }).Start();
            return transform;
        }

        /// <summary>
        /// 延迟一段时间隐藏this对应的物体。
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform HideDelayGracefully(this Transform transform, float time)
        {
            if (transform == null) {
                Debug.LogWarning("Param is null From : ExtensionMethod<TransformExtensions.HideDelayGracefully>");
                return null;
            }
            SmartTimer.Subscribe(time, false).OnComplete(() => { transform.gameObject.SetActive(false); }).Start();
            return transform;
        }

        /// <summary>
        /// 显示全部一级子物体
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static void ShowChildren(this Transform transform)
        {
            // Unlike Show, a null target only logs a warning, and nothing is returned for
            // chaining.
            if (transform == null) {
                Debug.LogWarning("Param is null From : ExtensionMethod<TransformExtensions.ShowChildren>");
                return;
            }
            // foreach over a Transform yields only its direct children, including inactive ones,
            // so grandchildren keep their own active flags.
            foreach (Transform item in transform) {
                item.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 隐藏全部一级子物体
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static void HideChildren(this Transform transform)
        {
            if (transform == null) {
                Debug.LogWarning("Param is null From : ExtensionMethod<TransformExtensions.HideChildren>");
                return;
            }
            // Only the direct children's own flags change; deeper descendants keep theirs but
            // become inactive in the hierarchy through their parent.
            foreach (Transform item in transform) {
                item.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Destroys all children.
        /// </summary>
        /// <param name="transform">This transform.</param>
        public static Transform DestroyAllChildren(this Transform transform)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "DestroyAllChildren");
            // childCount is read once before the loop. GameObject.Destroy is deferred to the end
            // of the frame, so every child stays at its index during the loop and each index from
            // 0 to count - 1 reaches a distinct child; until then childCount still reports them.
            int count = transform.childCount;
            for (int i = 0; i < count; i++) {
                GameObject.Destroy(transform.GetChild(i).gameObject);
            }
            return transform;
        }

        /// <summary>
        /// 复制对象状态（见 VisualTransform.CopyState）。
        /// </summary>
        public static Transform CopyState(this Transform transform)
        {
            // Delegates entirely to VisualTransform.CopyState and returns its result.
            return VisualTransform.CopyState(transform);
        }

        /// <summary>
        /// 克隆对象。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <remarks>关于克隆请看：<seealso cref="GameObjectExtensions.Clone"/></remarks>
        public static Transform Clone(this Transform transform)
        {
            if (transform == null) {
                return null;
            }
            // The clone is made from the whole GameObject and its transform is returned, so what
            // gets copied, components and children included, is decided by
            // GameObjectExtensions.Clone.
            return transform.gameObject.Clone().transform;
        }

        // ---------------------------------
        // transform.parent 相关
        // ---------------------------------
        /// <summary>
        /// 设定this的本机父级，二参数接口。
        /// </summary>
        /// <param name="transform">This transform.</param>
        /// <param name="parent">Parent.</param>
        public static void SetParent(this Transform transform, Transform parent)
        {
            TransformExtensionsAuxiliary.CheckArgumentNull(transform, "SetParent");
            // Transform has an instance SetParent(Transform), so this call resolves to Unity's
            // method, which keeps the world position; calls written as t.SetParent(p) also bind to
            // that instance method, so this extension is reached through the class name
            // TransformExtensions.
            transform.SetParent(parent);
        }

        /// <summary>
        /// 获取根节点
        /// </summary>
        /// <returns>没有则返回自己，有则返回最上层节点.</returns>
        public static Transform GetTop(this Transform transform)
        {
            if (transform == null) { return null; }
            Transform t = transform;
            // Follows parent links until one is null. Example: for Root > A > B, calling this on
            // B, A or Root returns Root.
            while (t.parent != null) {
                t = t.parent;
            }
            return t;
        }

        // -- 材质颜色操作 --
        /// <summary>
        /// 取得this这个<see cref="UnityEngine.Transform"/>对象上材质的颜色。
        /// </summary>
        /// <returns>this<see cref="UnityEngine.Transform"/>对象上材质的颜色。若this上还没有<see cref="UnityEngine.Renderer"/>则返回默认颜色。</returns>
        public static Color GetMaterialColor(this Transform transform)
        {
            // Only a Renderer on this same object is used, not one on a child. Reading
            // render.material makes a per-renderer copy of the material on first access. Without a
            // renderer the result is new Color(), with all four components 0.
            var render = transform.GetComponent<Renderer>();
            if (render == null) { return new Color(); }
            return render.material.color;
        }

        /// <summary>
        /// 设定this这个<see cref="UnityEngine.Transform"/>对象上材质的颜色。
        /// </summary>
        /// <param name="color">要修改的颜色。</param>
        /// <remarks>
        /// 当this上还没有<see cref="UnityEngine.Renderer"/>则失败。
        /// 在编辑器中运行时使用<see cref="UnityEngine.Renderer.material"/>修改颜色；
        /// 否则使用<see cref="UnityEngine.Renderer.sharedMaterial"/>修改。
        /// </remarks>
        public static void SetMaterialColor(this Transform transform, Color color)
        {
            var render = transform.GetComponent<Renderer>();
            if (render == null) { return; }
            // In the editor, material edits this renderer's own copy so the material asset stays
            // unchanged; in a player, sharedMaterial changes the color for every renderer that
            // uses that material.
            if (Application.isEditor) {
                render.material.color = color;
            } else {
                render.sharedMaterial.color = color;
            }
        }

        /// <summary>
        /// 取得this这个<see cref="UnityEngine.Transform"/>对象上的材质。
        /// </summary>
        /// <returns>this这个<see cref="UnityEngine.Transform"/>对象上的材质。若this身上没有<see cref="UnityEngine.Renderer"/>则返回null。</returns>
        public static Material GetMaterial(this Transform transform)
        {
            var render = transform.GetComponent<Renderer>();
            if (render == null) { return null; }
            // Returns render.material, the per-renderer copy that Unity creates on first access,
            // so changes to it affect only this renderer.
            return render.material;
        }

        /// <summary>
        /// 设定this这个<see cref="UnityEngine.Transform"/>对象上的材质。
        /// </summary>
        /// <param name="material">要设定的Material.</param>
        public static void SetMaterial(this Transform transform, Material material)
        {
            var render = transform.GetComponent<Renderer>();
            if (render == null) { return; }
            // Chooses between material and sharedMaterial by Application.isEditor, in the same way
            // as SetMaterialColor.
            if (Application.isEditor) {
                render.material = material;
            } else {
                render.sharedMaterial = material;
            }
        }

        /// <summary>
        /// 对this的Transform集合进行排序。基于指定坐标轴。
        /// </summary>
        /// <param name="transforms">this的Transform集合</param>
        /// <param name="axis">指定的坐标轴</param>
        public static void Sort(this Transform[] transforms, Axis axis)
        {
            // Array.Sort sorts in place and is not stable, so transforms that compare equal on the
            // chosen axis can change their relative order. An axis other than X, Y or Z leaves the
            // array unchanged.
            switch (axis) {
                case Axis.X:
                    Array.Sort(transforms, new TransformXComparer());
                    break;
                case Axis.Y:
                    Array.Sort(transforms, new TransformYComparer());
                    break;
                case Axis.Z:
                    Array.Sort(transforms, new TransformZComparer());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 添加与自身位置的差值
        /// </summary>
        /// <param name="delta">The difference between Deltas 差值</param>
        /// <param name="isLocal">Whether local 是否为本地</param>
        public static Vector3 AddPosition(this Transform t, Vector3 delta, bool isLocal = true)
        {
            // Only computes a target; the transform is not moved. Example: localPosition (1,2,3)
            // plus delta (0,1,0) returns (1,3,3), ready to pass to SetLocalPosition.
            if (!isLocal) {
                return t.position + delta;
            } else {
                return t.localPosition + delta;
            }
        }

        /// <summary>
        /// 添加与自身角度的差值
        /// </summary>
        /// <param name="delta">The difference between Deltas 差值</param>
        /// <param name="isLocal">Whether local 是否为本地</param>
        public static Vector3 AddAngle(this Transform t, Vector3 delta, bool isLocal = true)
        {
            // Adds to the reported angles, which lie between 0 and 360, without wrapping: 350 plus
            // 20 returns 370, which Unity accepts when it is assigned.
            if (!isLocal) {
                return t.eulerAngles + delta;
            } else {
                return t.localEulerAngles + delta;
            }
        }

        // -- 寻找this拥有的各个子指定物 -- 
        /// <summary>
        /// 寻找this拥有的各个子指定物。
        /// </summary>
        /// <param name="name">子物体名称。</param>
        /// <returns>子名称与<paramref name="name"/>一致的子物体数组。</returns>
        public static Transform[] FindAllFromChildren(this Transform t, string name)
        {
            // GetComponentsInChildren with true includes inactive descendants and t itself, so t
            // is in the result when its own name matches. A null t gives an empty array, not null.
            if (t == null) { return new Transform[] { }; }
            return t.GetComponentsInChildren<Transform>(true).FindAll(x => { return x.name == name; }).ToArray();
        }

        /// <summary>
        /// 寻找this拥有的各个子指定物。
        /// </summary>
        /// <param name="prefix">子物体名称前缀。</param>
        /// <returns>子名称前缀与<paramref name="prefix"/>一致的子物体数组。</returns>
        public static Transform[] FindAllFromChildrenWithPrefix(this Transform t, string prefix)
        {
            if (t == null) { return new Transform[] { }; }
            // StartsWith(string) compares using the current culture, whereas the Contains used by
            // the Match methods compares ordinally.
            return t.GetComponentsInChildren<Transform>(true).FindAll(x => { return x.name.StartsWith(prefix); }).ToArray();
        }

        /// <summary>
        /// 寻找this拥有的各个子指定物，只在第一层子物体中查找。
        /// </summary>
        /// <param name="name">子物体名称。</param>
        /// <returns>子名称与<paramref name="name"/>一致的子物体数组。</returns>
        public static Transform[] FindAllFromFirstChildren(this Transform t, string name)
        {
            if (t == null) { return new Transform[] { }; }
            var list = new List<Transform>();
            // Goes over direct children in sibling order, inactive ones included; the == test is
            // exact and case-sensitive.
            foreach (Transform item in t) {
                if (item.name == name) {
                    list.Add(item);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 寻找this拥有的各个子指定物，只在第一层子物体中查找。
        /// </summary>
        /// <param name="name">子物体名称。</param>
        /// <returns>子名称与<paramref name="name"/>一致的子物体数组。</returns>
        public static Transform FindFromFirstChildren(this Transform t, string name)
        {
            if (t == null) { return null; }
            // Returns the first direct child in sibling order whose name matches, so among
            // duplicate names the lowest index wins.
            foreach (Transform item in t) {
                if (item.name == name) {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 寻找this拥有的各个子指定物，只在第一层子物体中查找。
        /// </summary>
        /// <param name="predicate">子物体Transform是否满足条件判定。</param>
        /// <returns>第一个满足条件的Transform对象。</returns>
        /// <remarks>第一个满足条件的对象将被返回。</remarks>
        public static Transform FindFromFirstChildren(this Transform t, Predicate<Transform> predicate)
        {
            if (t == null) { return null; }
            foreach (Transform item in t) {
                // predicate is called on each direct child in sibling order until it returns true;
                // later children are not evaluated.
                if (predicate(item)) {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 寻找this拥有的各个子物体，此方法进行名字模式匹配(包含),只在第一层子物体中查找。
        /// </summary>
        /// <param name="pattern">匹配的子字符串。</param>
        /// <returns>匹配成功的所有结果。</returns>
        public static Transform[] MatchAllFormFirstChildren(this Transform t, string pattern)
        {
            if (t == null) { return new Transform[] { }; }
            var list = new List<Transform>();
            foreach (Transform item in t) {
                // Contains is ordinal and case-sensitive: the pattern "Btn" matches "OkBtn" but
                // not "okbtn".
                if (item.name.Contains(pattern)) {
                    list.Add(item);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 寻找this拥有的各个子物体，此方法进行名字模式匹配(包含),只在第一层子物体中查找。
        /// </summary>
        /// <param name="pattern">匹配的子字符串。</param>
        /// <returns>第一个匹配成功的结果。</returns>
        public static Transform MatchFromFirstChildren(this Transform t, string pattern)
        {
            if (t == null) { return null; }
            foreach (Transform item in t) {
                // Stops at the first direct child in sibling order whose name contains pattern.
                if (item.name.Contains(pattern)) {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 寻找this拥有的各个子指定物，此方法进行名字模式匹配(包含)。
        /// </summary>
        /// <param name="pattern">匹配的子字符串。</param>
        /// <returns>匹配成功的所有结果。</returns>
        public static Transform[] MatchAllFromChildren(this Transform t, string pattern)
        {
            if (t == null) { return new Transform[] { }; }
            return t.GetComponentsInChildren<Transform>(true).FindAll(x => { return x.name.Contains(pattern); }).ToArray();
        }

        /// <summary>
        /// 寻找this拥有的各个子指定物，此方法进行名字模式匹配(包含)。
        /// </summary>
        /// <param name="pattern">匹配的子字符串。</param>
        /// <returns>第一个匹配成功的结果。</returns>
        public static Transform MatchFromChildren(this Transform t, string pattern)
        {
            if (t == null) { return null; }
            // t itself is the first entry in GetComponentsInChildren's result, so t can be the
            // result when its own name contains pattern.
            return t.GetComponentsInChildren<Transform>(true).Find(x => { return x.name.Contains(pattern); });
        }

        /// <summary>
        /// 从后向上查找父物体。
        /// </summary>
        /// <param name="isContainSelf">当target不为空时是否包含自身</param>
        public static Transform[] GetUpChain(this Transform t, bool isContainSelf = true)
        {
            if (t == null) { return new Transform[0]; }
            var trans = new List<Transform>();
            var target = t;
            // Both branches collect the ancestors from nearest to root; only this branch puts t
            // itself first.
            if (isContainSelf) {
                trans.Add(target);
                while (target.parent != null) {
                    target = target.parent;
                    trans.Add(target);
                }
            } else {
                while (target.parent != null) {
                    target = target.parent;
                    trans.Add(target);
                }
            }
            // Reversing puts the root first. Example: for Root > A > B, B.GetUpChain() gives
            // [Root, A, B] and B.GetUpChain(false) gives [Root, A]; a root object with false gives
            // an empty array.
            trans.Reverse();
            return trans.ToArray();
        }

        /// <summary>
        /// 遍历与this自身及所有子集。
        /// </summary>
        public static void ExecuteWithChildren(this Transform t, Action<Transform> action)
        {
            if (t == null) { return; }
            // Runs action on t and every descendant, inactive ones included, with t first; the
            // list is built before the first call, so objects added during the calls are not
            // visited.
            Array.ForEach(t.GetComponentsInChildren<Transform>(true), x => { action(x); });
        }

        /// <summary>
        /// 遍历this的子物体集合。
        /// </summary>
        public static void ExecuteWithFirstChildren(this Transform t, Action<Transform> action)
        {
            if (t != null) {
                foreach (Transform item in t) {
                    // The item != t test leaves t itself out; each direct child is handed to
                    // action through InvokeGracefully.
                    if (item != t) { action.InvokeGracefully(item); }
                }
            }
        }

        /// <summary>
        /// Copies the direct children into a new array in sibling order, inactive ones included;
        /// later changes to the hierarchy do not alter the returned array.
        /// </summary>
        public static Transform[] GetChildren(this Transform t)
        {
            var chs = new Transform[t.childCount];
            for (int i = 0; i < t.childCount; i++) {
                chs[i] = t.GetChild(i);
            }
            return chs;
        }
    }
}
