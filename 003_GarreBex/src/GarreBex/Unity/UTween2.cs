/*
 * Moves, rotates, scales, recolours, fades and reshapes cameras by interpolating from a start
 * value to an end value over a set number of seconds. Each public static entry point rejects a
 * null target, gets a UTween2 component through Unity3DUtility and hands off to a private
 * Do*Private method. That method drops any running path of the same kind on the same target,
 * builds a path object whose constructor records the start value and the current Time.time, and
 * appends it to the component's tweens list. FixedUpdate then calls Run on every listed path. Run
 * applies an eased blend and, once the duration has passed, writes the exact end value, flags
 * itself complete and invokes its callback. Completed paths are pruned after each pass.
 */
namespace GarreBex.Unity
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// UTween2
    /// </summary>
    public sealed class UTween2 : MonoBehaviour
    {
        /// <summary>
        /// Every live tween on this component, in insertion order, which is also the order
        /// FixedUpdate runs them. The Do*Private methods keep at most one entry per pair of path
        /// type and target transform; MaterialColorPath2 entries are keyed by material instead.
        /// Entries leave the list when they complete or through the Remove methods.
        /// </summary>
        private List<UTween2Path> tweens = new List<UTween2Path>();

        /// <summary>
        /// With a private constructor, code outside this class cannot create an instance with new;
        /// instances come from the component lookup in Unity3DUtility.
        /// </summary>
        private UTween2()
        {

        }
        #region 对外的DoMove方法

        /// <summary>
        /// DoMove方法
        /// </summary>
        /// <param name="target"></param>
        /// <param name="direction"></param>
        /// <param name="distance"></param>
        /// <param name="time"></param>
        /// <param name="moveType"></param>
        /// <param name="useLocal"></param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        public static UTween2Path DoMove(Transform target, Vector3 direction, float distance, float time, MoveType moveType, bool useLocal, Action onComplete = null)
        {
            // A null target returns null and schedules nothing, so callers that keep the returned
            // path must allow for null.
            if (target == null)
            {
                return null;
            }
            // Every entry point obtains its component through this same call, and Remove and
            // RemovePath use it as well, so they all see the same tweens list as long as the call
            // keeps returning the same component.
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            // Relative move: the private overload turns direction and distance into an absolute
            // destination before the path is built.
            return uTween2.DoMovePrivate(target, direction, distance, time, moveType, useLocal, onComplete);
        }

        /// <summary>
        /// GameObject form of the relative move; it only unwraps the transform.
        /// </summary>
        public static UTween2Path DoMove(GameObject target, Vector3 direction, float distance, float time, MoveType moveType, bool useLocal, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            var trans = target.transform;
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            return uTween2.DoMovePrivate(trans, direction, distance, time, moveType, useLocal, onComplete);
        }

        /// <summary>
        /// Absolute move: desPosition is read as a local position when useLocal is true and as a
        /// world position otherwise.
        /// </summary>
        public static UTween2Path DoMove(Transform target, Vector3 desPosition, float time, MoveType moveType, bool useLocal, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            return uTween2.DoMovePrivate(target, desPosition, time, moveType, useLocal, onComplete);
        }

        public static UTween2Path DoMove(GameObject target, Vector3 desPosition, float time, MoveType moveType = MoveType.Linear, bool useLocal = false, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            var trans = target.transform;
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            return uTween2.DoMovePrivate(trans, desPosition, time, moveType, useLocal, onComplete);
        }

        /// <summary>
        /// Copies the destination transform's position when the call is made, so later moves of
        /// destination do not change the end point. The destination parameter has no null check.
        /// </summary>
        public static UTween2Path DoMove(Transform target, Transform destination, float time, MoveType moveType, bool useLocal, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            // With useLocal the destination's localPosition is relative to its own parent, so it
            // lands on the destination only when both transforms share a parent.
            return uTween2.DoMovePrivate(target, useLocal ? destination.localPosition : destination.position, time, moveType, useLocal, onComplete);
        }

        public static UTween2Path DoMove(GameObject target, Transform destination, float time, MoveType moveType, bool useLocal, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            var trans = target.transform;
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            return uTween2.DoMovePrivate(trans, useLocal ? destination.localPosition : destination.position, time, moveType, useLocal, onComplete);
        }

        #endregion

        #region 对外的DoRotate方法

        public static UTween2Path DoRotate(Transform target, Vector3 desAngle, float time, MoveType moveType, bool useLerp, bool useLocal, Action onComplete = null)
        {
            // Passing null as the start angle makes RotatePath begin from the target's current
            // Euler angles.
            return DoRotate(target, null, desAngle, time, moveType, useLerp, useLocal, onComplete);
        }

        /// <summary>
        /// A non-null srcAngle snaps the target to that rotation at once, and the tween starts
        /// there.
        /// </summary>
        public static UTween2Path DoRotate(Transform target, Vector3? srcAngle, Vector3 desAngle, float time, MoveType moveType, bool useLerp, bool useLocal, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            return uTween2.DoRotatePrivate(target, srcAngle, desAngle, time, moveType, useLerp, useLocal, onComplete);
        }

        public static UTween2Path DoRotate(GameObject target, Vector3 desAngle, float time, MoveType moveType, bool useLerp, bool useLocal, Action onComplete = null)
        {
            return DoRotate(target, null, desAngle, time, moveType, useLerp, useLocal, onComplete);
        }

        public static UTween2Path DoRotate(GameObject target, Vector3? srcAngle, Vector3 desAngle, float time, MoveType moveType, bool useLerp, bool useLocal, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            var trans = target.transform;
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            return uTween2.DoRotatePrivate(trans, srcAngle, desAngle, time, moveType, useLerp, useLocal, onComplete);
        }

        /// <summary>
        /// Quaternion targets go into Rotate2Path, a different path type from the Euler RotatePath,
        /// so starting one kind does not cancel a running tween of the other kind on the same
        /// transform, and both would then write the rotation.
        /// </summary>
        public static UTween2Path DoRotate(Transform target, Quaternion desQuaternion, float time, MoveType moveType, bool useLocal, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            return uTween2.DoRotatePrivate(target, desQuaternion, time, moveType, useLocal, onComplete);
        }

        public static UTween2Path DoRotate(GameObject target, Quaternion desQuaternion, float time, MoveType moveType = MoveType.Linear, bool useLocal = false, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            var trans = target.transform;
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            return uTween2.DoRotatePrivate(trans, desQuaternion, time, moveType, useLocal, onComplete);
        }

        #endregion
        #region 对外的DoScale方法
        
        /// <summary>
        /// Scale always works on localScale; no world-space variant exists. The target snaps to
        /// srcLocalScale first.
        /// </summary>
        public static UTween2Path DoScale(Transform target, Vector3 srcLocalScale, Vector3 desLocalScale, float time, MoveType moveType, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            return uTween2.DoScalePrivate(target, srcLocalScale, desLocalScale, time, moveType, onComplete);
        }

        /// <summary>
        /// The start scale comes from the GetLocalScale extension on target when the call is made.
        /// </summary>
        public static UTween2Path DoScale(Transform target, Vector3 desLocalScale, float time, MoveType moveType, Action onComplete = null)
        {
            return DoScale(target, target.GetLocalScale(), desLocalScale, time, moveType, onComplete);
        }

        public static UTween2Path DoScale(GameObject target, Vector3 srcLocalScale, Vector3 desLocalScale, float time, MoveType moveType, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            var trans = target.transform;
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            return uTween2.DoScalePrivate(trans, srcLocalScale, desLocalScale, time, moveType, onComplete);
        }

        public static UTween2Path DoScale(GameObject target, Vector3 desLocalScale, float time, MoveType moveType, Action onComplete = null)
        {
            return DoScale(target, target.GetLocalScale(), desLocalScale, time, moveType, onComplete);
        }

        #endregion

        #region 对外的DoMaterialColor方法
        /// <summary>
        /// Only the Renderer on target itself is used, and target must have one. Every material on
        /// it fades from its current color toward desAlpha.
        /// </summary>
        public static UTween2Path DoMaterialColor(GameObject target, float desAlpha, float time, MoveType moveType, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }

            // Start colors are read here, one per material, in the order Renderer.materials
            // returns them.
            var source = Array.ConvertAll(target.GetComponent<Renderer>().materials, mat => mat.color);
            // Each end color is the matching start color passed through AddAlpha with desAlpha, so
            // destination[i] is tied to material i.
            var destination = Array.ConvertAll(source, color => color.AddAlpha(desAlpha));
            // containChild false makes the path re-read the same renderer's materials, so its
            // indexes match the two arrays built here.
            return Unity3DUtility.GetOrAddComponent<UTween2>(null).DoMaterialColorPrivate(target.transform, source, destination, time, moveType, false, onComplete);
        }

        public static UTween2Path DoMaterialColor(GameObject target, float desAlpha, float time, MoveType moveType, bool containChild, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }

            Material[] mats = null;
            // Children are collected with GetComponentsInChildren and their materials appended
            // renderer by renderer. MaterialColorPath repeats exactly this gathering, so both
            // sides agree on index i.
            if (containChild)
            {
                List<Material> matsTmp = new List<Material>();
                Array.ForEach(target.GetComponentsInChildren<Renderer>(), x => matsTmp.AddRange(x.materials));
                mats = matsTmp.ToArray();
            }
            else
            {
                mats = target.GetComponent<Renderer>().materials;
            }

            var source = Array.ConvertAll(mats, mat => mat.color);
            var destination = Array.ConvertAll(source, color => color.AddAlpha(desAlpha));
            // Passing containChild on is what keeps the path's own material list aligned with
            // source and destination.
            return Unity3DUtility.GetOrAddComponent<UTween2>(null).DoMaterialColorPrivate(target.transform, source, destination, time, moveType, containChild, onComplete);
        }
        public static UTween2Path DoMaterialColor(GameObject target, Color desColor, float time, MoveType moveType, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            // Renderer.material is the renderer's first material only, and the single-color path
            // constructor also uses that property, so only one material is tweened here.
            return Unity3DUtility.GetOrAddComponent<UTween2>(null).DoMaterialColorPrivate(target.transform, target.GetComponent<Renderer>().material.color, desColor, time, moveType, onComplete);
        }
        public static UTween2Path DoMaterialColor(GameObject target, Color srcColor, Color desColor, float time, MoveType moveType, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            // The material snaps to srcColor when the path is built, and the tween runs from there
            // to desColor.
            return Unity3DUtility.GetOrAddComponent<UTween2>(null).DoMaterialColorPrivate(target.transform, srcColor, desColor, time, moveType, onComplete);
        }
        public static UTween2Path DoMaterialColor(GameObject target, Color[] desColors, float time, MoveType moveType, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            var colors = Array.ConvertAll(target.GetComponent<Renderer>().materials, mat => mat.color);
            // desColors must have at least as many entries as the renderer has materials, because
            // the path reads destination[i] for every material.
            return Unity3DUtility.GetOrAddComponent<UTween2>(null).DoMaterialColorPrivate(target.transform, colors, desColors, time, moveType, false, onComplete);
        }

        /// <summary>
        /// Same as the overload above, with the option to include child renderers. The desColors
        /// length has to cover the combined material count.
        /// </summary>
        public static UTween2Path DoMaterialColor(GameObject target, Color[] desColors, float time, MoveType moveType, bool containChild, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }

            Material[] mats = null;
            if (containChild)
            {
                List<Material> matsTmp = new List<Material>();
                Array.ForEach(target.GetComponentsInChildren<Renderer>(), x => matsTmp.AddRange(x.materials));
                mats = matsTmp.ToArray();
            }
            else
            {
                mats = target.GetComponent<Renderer>().materials;
            }

            var colors = Array.ConvertAll(mats, mat => mat.color);
            return Unity3DUtility.GetOrAddComponent<UTween2>(null).DoMaterialColorPrivate(target.transform, colors, desColors, time, moveType, containChild, onComplete);
        }

        /// <summary>
        /// materials and desAlphas must both be non-empty, and desAlphas needs an entry for every
        /// material. One MaterialColorPath2 is made per material. They share time and moveType and
        /// start in the same step, so all of them finish on the same FixedUpdate. No path is
        /// returned.
        /// </summary>
        public static void DoMaterialColor(Material[] materials, float[] desAlphas, float time, MoveType moveType, Action onComplete)
        {
            // Only the first material's path carries onComplete, so the callback fires once.
            // Because that path was added first, it runs first in the final step, so the callback
            // fires before the other materials have been set to their end colors.
            DoMaterialColor(materials[0], materials[0].color, materials[0].color.AddAlpha(desAlphas[0]), time, moveType, onComplete);

            for (int i = 1; i < materials.Length; i++)
            {
                DoMaterialColor(materials[i], materials[i].color, materials[i].color.AddAlpha(desAlphas[i]), time, moveType, null);
            }
        }

        /// <summary>
        /// Starts from the material's current color; the end color is that color passed through
        /// AddAlpha with desAlpha.
        /// </summary>
        public static UTween2Path DoMaterialColor(Material material, float desAlpha, float time, MoveType moveType, Action onComplete)
        {
            return DoMaterialColor(material, material.color, material.color.AddAlpha(desAlpha), time, moveType, onComplete);
        }
        public static UTween2Path DoMaterialColor(Material material, Color desColor, float time, MoveType moveType, Action onComplete)
        {
            return DoMaterialColor(material, material.color, desColor, time, moveType, onComplete);
        }

        /// <summary>
        /// Material-based tweens have no transform, so they can be cancelled only with RemovePath
        /// or RemoveAllTweens, never with Remove.
        /// </summary>
        public static UTween2Path DoMaterialColor(Material material, Color srcColor, Color desColor, float time, MoveType moveType, Action onComplete)
        {
            if (material == null)
            {
                return null;
            }
            return Unity3DUtility.GetOrAddComponent<UTween2>(null).DoMaterialColorPrivate(material, srcColor, desColor, time, moveType, onComplete);
        }
        #endregion

        #region 对外的Fade方法

        public static UTween2Path DoFade(Transform target, float desAlpha, float time, MoveType moveType, Action onComplete = null)
        {
            // Supplies the shader found by the name "Transparent/Diffuse". FadePath only assigns
            // it when a start alpha is given, so this overload leaves the shaders alone.
            return DoFade(target, Shader.Find("Transparent/Diffuse"), desAlpha, time, moveType, onComplete);
        }

        public static UTween2Path DoFade(Transform target, float srcAlpha, float desAlpha, float time, MoveType moveType, Action onComplete = null)
        {
            // Passes a start alpha, so FadePath puts this shader on every material under target
            // before fading.
            return DoFade(target, Shader.Find("Transparent/Diffuse"), srcAlpha, desAlpha, time, moveType, onComplete);
        }

        public static UTween2Path DoFade(Transform target, Shader shader, float desAlpha, float time, MoveType moveType, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            // null start alpha: each material fades from its own current alpha, and the shader
            // argument is never applied.
            return uTween2.DoFadePrivate(target, shader, null, desAlpha, time, moveType, onComplete);
        }

        public static UTween2Path DoFade(Transform target, Shader shader, float srcAlpha, float desAlpha, float time, MoveType moveType, Action onComplete = null)
        {
            if (target == null)
            {
                return null;
            }
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            // The float srcAlpha becomes a float? here, which selects the branch that sets one
            // start alpha for all materials and swaps their shaders.
            return uTween2.DoFadePrivate(target, shader, srcAlpha, desAlpha, time, moveType, onComplete);
        }

        #endregion

        #region 对外的相机矩形、相机Fov、相机正交大小方法
        
        /// <summary>
        /// The start rect is the camera's current viewport rect, read when the call is made.
        /// </summary>
        public static UTween2Path DoCamRect(Camera camera, Rect desRect, float time, MoveType moveType, Action onComplete = null)
        {
            return DoCamRect(camera, camera.rect, desRect, time, moveType, onComplete);
        }

        public static UTween2Path DoCamRect(Camera camera, Rect srcRect, Rect desRect, float time, MoveType moveType, Action onComplete = null)
        {
            if (camera == null)
            {
                return null;
            }
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            // The path is keyed by the camera's transform, so Remove(camera.transform) also
            // cancels it.
            return uTween2.DoCamRectPrivate(camera.transform, srcRect, desRect, time, moveType, onComplete);
        }

        /// <summary>
        /// DoCamFov
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="desFov"></param>
        /// <param name="time"></param>
        /// <param name="moveType"></param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        public static UTween2Path DoCamFov(Camera camera, float desFov, float time, MoveType moveType, Action onComplete = null)
        {
            // The start value is the camera's current field of view when the call is made.
            return DoCamFov(camera, camera.fieldOfView, desFov, time, moveType, onComplete);
        }

        public static UTween2Path DoCamFov(Camera camera, float srcFov, float desFov, float time, MoveType moveType, Action onComplete = null)
        {
            if (camera == null)
            {
                return null;
            }
            var uTween2 = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            // Like the rect tween, this is keyed by the camera's transform, and the Camera
            // component is looked up again in the path constructor.
            return uTween2.DoCamFovPrivate(camera.transform, srcFov, desFov, time, moveType, onComplete);
        }
        /// <summary>
        /// do摄像机zoom方法
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="desOrtho"></param>
        /// <param name="time"></param>
        /// <param name="moveType"></param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        public static UTween2Path DoCameraOrtho(Transform trans, float desOrtho, float time, MoveType moveType, Action onComplete)
        {
            // trans must carry a Camera; its current orthographicSize becomes the start value.
            return DoCameraOrtho(trans, trans.GetComponent<Camera>().orthographicSize, desOrtho, time, moveType, onComplete);
        }

        public static UTween2Path DoCameraOrtho(Transform trans, float srcOrtho, float desOrtho, float time, MoveType moveType, Action onComplete)
        {
            if (trans == null)
            {
                return null;
            }
            // The null check covers trans only; CameraOrthoSizePath then needs a Camera component
            // on it.
            return Unity3DUtility.GetOrAddComponent<UTween2>(null).DoCameraOrthoPrivate(trans, srcOrtho, desOrtho, time, moveType, onComplete);
        }
        #endregion

        /// <summary>
        /// 移除tween
        /// </summary>
        /// <param name="source"></param>
        public static void Remove(Transform source)
        {
            if (source == null)
            {
                return;
            }
            // This null test comes after the get-or-add call, so it only takes effect if that call
            // can return null.
            UTween2 tweener = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            if (tweener == null)
            {
                return;
            }

            // Removes every path of any type whose target is this exact transform. No callback
            // runs and no end value is written, so the object stays wherever the last step left
            // it.
            tweener.tweens.RemoveAll(x => x.target == source);
        }

        public static void Remove(GameObject source)
        {
            if (source == null)
            {
                return;
            }
            UTween2 tweener = Unity3DUtility.GetOrAddComponent<UTween2>(null);
            if (tweener == null)
            {
                return;
            }

            // Matches by the GameObject's own transform only, so tweens on child transforms stay,
            // including fades started on a child.
            tweener.tweens.RemoveAll(x => x.target == source.transform);
        }

        /// <summary>
        /// RemovePath
        /// </summary>
        /// <param name="uTween2Path"></param>
        public static void RemovePath(UTween2Path uTween2Path)
        {
            if (uTween2Path == null)
            {
                return;
            }
            // Removes by reference; a path that has already completed and been pruned is simply
            // not found. onComplete is not invoked.
            Unity3DUtility.GetOrAddComponent<UTween2>(null).tweens.Remove(uTween2Path);
        }

        /// <summary>
        /// Removes all tweens.
        /// </summary>
        public static void RemoveAllTweens()
        {
            // Uses Unity3DUtility.GetComponent with a callback that clears the list, not the
            // get-or-add call, so the clear runs only when that lookup invokes it.
            Unity3DUtility.GetComponent<UTween2>(x => x.tweens.Clear());
        }
        #region private Move方法

        /// <summary>
        /// direction is not normalized before scaling, so a direction of length 2 with distance 3
        /// moves 6 units.
        /// </summary>
        private UTween2Path DoMovePrivate(Transform target, Vector3 direction, float distance, float time, MoveType moveType, bool useLocal, Action onComplete)
        {
            // The move is an offset from the current position: direction (0,1,0) with distance 3
            // moves a target at (1,0,0) to (1,3,0).
            Vector3 from = useLocal ? target.localPosition : target.position;
            return DoMovePrivate(target, from + direction * distance, time, moveType, useLocal, onComplete);
        }

        private UTween2Path DoMovePrivate(Transform target, Vector3 desPosition, float time, MoveType moveType, bool useLocal, Action onComplete)
        {
            // Starting a new move cancels any running move on this target without calling its
            // onComplete. Because the new path reads the current position, it continues from
            // wherever the old one stopped.
            RemoveTweens(typeof(TranslatePath), target);
            // The constructor reads the start position now, in the space chosen by useLocal.
            var tp = new TranslatePath(target, desPosition, time, moveType, useLocal, onComplete);
            this.tweens.Add(tp);
            return tp;
        }
        #endregion

        #region private Rotate方法

        private UTween2Path DoRotatePrivate(Transform target, Vector3? source, Vector3 desAngle, float time, MoveType moveType, bool useLerp, bool useLocal, Action onComplete)
        {
            // Only other Euler rotations on this target are cancelled; a running Rotate2Path is
            // kept.
            RemoveTweens(typeof(RotatePath), target);
            var rp = new RotatePath(target, source, desAngle, time, moveType, useLerp, useLocal, onComplete);
            this.tweens.Add(rp);
            return rp;
        }

        private UTween2Path DoRotatePrivate(Transform target, Quaternion desQuaternion, float time, MoveType moveType, bool useLocal, Action onComplete)
        {
            // Only other quaternion rotations on this target are cancelled; a running Euler
            // RotatePath is kept.
            RemoveTweens(typeof(Rotate2Path), target);
            var rp = new Rotate2Path(target, desQuaternion, time, moveType, useLocal, onComplete);
            this.tweens.Add(rp);
            return rp;
        }
        #endregion

        #region private Scale方法
        private UTween2Path DoScalePrivate(Transform target, Vector3 srcLocalScale, Vector3 desLocalScale, float time, MoveType moveType, Action onComplete)
        {
            // A new scale tween replaces the running one on the same transform, and the target
            // snaps to srcLocalScale in the path constructor.
            RemoveTweens(typeof(ScalePath), target);
            var sp = new ScalePath(target, srcLocalScale, desLocalScale, time, moveType, onComplete);
            this.tweens.Add(sp);
            return sp;
        }
        #endregion
        
        #region private MaterialColor方法
        private UTween2Path DoMaterialColorPrivate(Transform target, Color srcColor, Color desColor, float time, MoveType moveType, Action onComplete)
        {
            // Both MaterialColorPath overloads share one key, so a single-color tween and a
            // multi-color tween on the same transform replace each other.
            RemoveTweens(typeof(MaterialColorPath), target);
            var mp = new MaterialColorPath(target, srcColor, desColor, time, moveType, onComplete);
            this.tweens.Add(mp);
            return mp;
        }

        private UTween2Path DoMaterialColorPrivate(Transform target, Color[] srcColors, Color[] desColors, float time, MoveType moveType, bool containChild, Action onComplete)
        {
            RemoveTweens(typeof(MaterialColorPath), target);
            var mp = new MaterialColorPath(target, srcColors, desColors, time, moveType, containChild, onComplete);
            this.tweens.Add(mp);
            return mp;
        }

        private UTween2Path DoMaterialColorPrivate(Material material, Color srcColor, Color desColor, float time, MoveType moveType, Action onComplete)
        {
            // MaterialColorPath2 has no target, so replacement is decided by material reference. A
            // MaterialColorPath on a transform whose renderer holds the same material is not
            // matched, and both would then write its color.
            this.tweens.RemoveAll(x => x.GetType() == typeof(MaterialColorPath2) && ((MaterialColorPath2)x).material == material);

            var mp = new MaterialColorPath2(material, srcColor, desColor, time, moveType, onComplete);
            this.tweens.Add(mp);
            return mp;
        }

        #endregion

        #region private Fade方法

        private UTween2Path DoFadePrivate(Transform target, Shader shader, float? srcAlpha, float desAlpha, float time, MoveType moveType, Action onComplete = null)
        {
            // Keyed by the transform given, while FadePath writes to every renderer under it, so
            // fades started on a parent and on one of its children are both kept and both write
            // the child's materials.
            RemoveTweens(typeof (FadePath), target);
            var fp = new FadePath(target, shader, srcAlpha, desAlpha, time, moveType, onComplete);
            this.tweens.Add(fp);
            return fp;
        }
        #endregion

        #region private 相机矩形方法、private 相机Fov方法

        private UTween2Path DoCamRectPrivate(Transform target, Rect srcRect, Rect desRect, float time, MoveType moveType, Action onComplete = null)
        {
            RemoveTweens(typeof (CamRectPath), target);
            // The constructor sets camera.rect to srcRect at once, so the view jumps to the start
            // rect before the first FixedUpdate.
            var crp = new CamRectPath(target, srcRect, desRect, time, moveType, onComplete);
            this.tweens.Add(crp);
            return crp;
        }

        /// <summary>
        /// Dos the camera fov private.
        /// </summary>
        /// <param name="target">目标.</param>
        /// <param name="desFov">目标fov.</param>
        /// <param name="time">时间.</param>
        /// <param name="moveType">移动类型.</param>
        /// <param name="onComplete">完成.</param>
        private UTween2Path DoCamFovPrivate(Transform target, float srcFov, float desFov, float time, MoveType moveType, Action onComplete = null)
        {
            // Replacement is keyed by the camera's transform, as with the other camera tweens.
            RemoveTweens(typeof (CamFovPath), target);

            var cfp = new CamFovPath(target, srcFov, desFov, time, moveType, onComplete);
            this.tweens.Add(cfp);
            return cfp;
        }
        /// <summary>
        /// DoCameraOrthoPrivate方法
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="desOrtho"></param>
        /// <param name="time"></param>
        /// <param name="moveType"></param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        private UTween2Path DoCameraOrthoPrivate(Transform trans, float srcOrtho, float desOrtho, float time, MoveType moveType, Action onComplete)
        {
            // The constructor reads the Camera from trans and sets the start size at once.
            RemoveTweens(typeof(CameraOrthoSizePath), trans);
            var cp = new CameraOrthoSizePath(trans, srcOrtho, desOrtho, time, moveType, onComplete);
            this.tweens.Add(cp);
            return cp;
        }
        #endregion

        #region mono UnityEngine.Time.fixedDeltaTime before

        /// <summary>
        /// Compares the exact runtime type and the transform reference; paths of other types on the
        /// same target are kept.
        /// </summary>
        private void RemoveTweens(Type pathType, Transform target)
        {
            this.tweens.RemoveAll(x => x.GetType() == pathType && x.target == target);
        }
        /// <summary>
        /// Tweens advance in FixedUpdate, so values change at the fixed timestep rather than once
        /// per rendered frame. Inside FixedUpdate Unity reports Time.time as the fixed-step clock,
        /// so progress moves in fixed increments.
        /// </summary>
        private void FixedUpdate()
        {
            if (this.tweens.Count == 0)
            {
                return;
            }
            // Count is read on every iteration, so a path appended by an onComplete callback
            // during this loop, such as a chained tween, also runs in the same step.
            for (int i = 0; i < this.tweens.Count; i++)
            {
                this.tweens[i].Run();
            }
            // Completed paths are removed only after the loop, so indexes stay stable while Run is
            // called. A finished path is run once more after its end and is then gone.
            this.tweens.RemoveAll(x => x.IsComplete);
        } 
        #endregion

        /// <summary>
        /// Linear is an alias with the same value as Liner, so either name selects the linear
        /// branch in Radio.
        /// </summary>
        public enum MoveType
        {
            Liner,
            Sin,
            QuadInOut,
            Linear = Liner
        }
        /// <summary>
        /// Shared timing state for every tween kind. Subclasses set their start value in the
        /// constructor, then override Run to blend with Radio and to finish once normalizedTime
        /// exceeds 1.
        /// </summary>
        public class UTween2Path
        {
            /// <summary>
            /// Removal key for Remove and RemoveTweens. MaterialColorPath2 passes null here, so
            /// transform-based removal never matches it.
            /// </summary>
            public Transform target;
            protected float startTime;
            protected float totalTime;
            protected bool useLocal;
            protected MoveType moveType;
            /// <summary>
            /// Set by Run in the step where the duration has passed; FixedUpdate prunes the path
            /// after that step.
            /// </summary>
            public bool IsComplete;
            protected Action onComplete;


            #region Public Property
            /// <summary>
            /// Elapsed fraction of the duration, not clamped. Example: startTime 2.0, totalTime
            /// 0.5, Time.time 2.25 gives 0.5, and Time.time 2.6 gives 1.2. Run treats any value
            /// above 1 as finished.
            /// </summary>
            protected float normalizedTime
            {
                get
                {
                    return (Time.time - this.startTime) / this.totalTime;
                }
            }
            /// <summary>
            /// Eased blend factor passed to the Lerp calls. Only QuadInOut clamps its input; the
            /// Lerp methods the subclasses use clamp whatever they receive.
            /// </summary>
            protected float Radio
            {
                get
                {
                    switch (moveType)
                    {
                        case MoveType.Liner:
                            return normalizedTime;
                        case MoveType.Sin:
                            // normalizedTime times PI/180 stays far below 1 for normal progress,
                            // so the Lerp yields 90 times that, which is normalizedTime times PI/2
                            // in radians. The result is sin(t·π/2): t 0.5 gives about 0.707 and t
                            // 1 gives 1, a curve that starts fast and slows toward the end.
                            return Mathf.Sin(Mathf.Lerp(0f, 90f, normalizedTime * Mathf.PI / 180f));
                        case MoveType.QuadInOut:
                            float t = Mathf.Clamp01(normalizedTime);
                            // Quadratic ease in and out: t 0.25 gives 0.125, t 0.5 gives 0.5, and
                            // t 0.75 gives 1 − 2·0.0625 = 0.875.
                            return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                    }
                    // Any other MoveType value jumps straight to the end value on the first step.
                    return 1;
                }
            }

            #endregion

            #region construct
            /// <summary>
            /// startTime is taken from Time.time when the path is built, so the clock runs from the
            /// Do call, not from the first FixedUpdate.
            /// </summary>
            public UTween2Path(Transform target, float time, MoveType moveType, bool useLocal, Action onComplete)
            {
                this.target = target;
                this.startTime = Time.time;
                this.totalTime = time;
                this.moveType = moveType;
                this.useLocal = useLocal;
                this.onComplete = onComplete;
            }
            #endregion
            /// <summary>
            /// The base path does nothing and never completes on its own; only the subclasses drive
            /// progress.
            /// </summary>
            public virtual void Run() { }
        }

        #region 平移
        /// <summary>
        /// Interpolates position in a straight line between a start captured at creation and a
        /// fixed destination.
        /// </summary>
        private class TranslatePath : UTween2Path
        {
            private Vector3 source;
            private Vector3 destination;
            public TranslatePath(Transform target, Vector3 destination, float time, MoveType moveType, bool useLocal, Action onComplete)
                : base(target, time, moveType, useLocal, onComplete)
            {
                // The start is read in the same space as useLocal, so source and destination are
                // always compared in one coordinate space.
                this.source = useLocal ? target.localPosition : target.position;
                this.destination = destination;
                if (useLocal)
                {
                    target.localPosition = source;
                }
                else
                {
                    target.position = source;
                }
            }
        
            /// <summary>
            /// Vector3.Lerp clamps its factor, so an overshooting Radio holds at the destination.
            /// In the first step past the end, the exact destination is written, the path is
            /// flagged complete and onComplete fires once, because the path is pruned right
            /// afterward.
            /// </summary>
            public override void Run()
            {
                this.SetPosition(this.source, this.destination, this.Radio);
                if (this.normalizedTime > 1)
                {
                    SetPosition(this.source, this.destination, 1);
                    this.IsComplete = true;
                    if (this.onComplete != null)
                    {
                        this.onComplete();
                    }
                }
            }

            /// <summary>
            /// 更改位置
            /// </summary>
            /// <param name="src">Source.</param>
            /// <param name="des">Des.</param>
            /// <param name="radio">Radio.</param>
            protected void SetPosition(Vector3 src, Vector3 des, float radio)
            {
                // Unity's equality test also treats a destroyed Transform as null, so a destroyed
                // target is skipped while the path keeps timing out and still fires its callback.
                if (target == null)
                {
                    return;
                }
                if (useLocal)
                {
                    target.localPosition = Vector3.Lerp(src, des, radio);
                }
                else
                {
                    target.position = Vector3.Lerp(src, des, radio);
                }
            }

        }
        #endregion

        #region 旋转
        /// <summary>
        /// Interpolates Euler angles, either as raw numbers or per axis along the shorter arc, as
        /// useLerp selects.
        /// </summary>
        private class RotatePath : UTween2Path
        {
            private Vector3 source;
            private Vector3 destination;
            private bool useLerp;
            public RotatePath(Transform target, Vector3? source, Vector3 destination, float time, MoveType moveType, bool useLerp, bool useLocal, Action onComplete)
                : base(target, time, moveType, useLocal, onComplete)
            {
                //如果外界不设置起始旋转
                if (!source.HasValue)
                {
                    // Angles read from a Transform come back in the 0 to 360 range, so a rotation
                    // set as −90 starts here as 270. That matters when useLerp is true.
                    this.source = useLocal ? target.localEulerAngles : target.eulerAngles;
                }
                else
                {
                    this.source = source.Value;
                }
                this.destination = destination;
                this.useLerp = useLerp;
                // Writing the start angles back puts the target on the requested start rotation
                // before the first step.
                if (useLocal)
                {
                    target.localEulerAngles = this.source;
                }
                else
                {
                    target.eulerAngles = this.source;
                }
            }
            public override void Run()
            {
                this.SetAngle(this.source, this.destination, this.Radio);
                if (this.normalizedTime > 1)
                {
                    this.SetAngle(this.source, this.destination, 1);
                    this.IsComplete = true;
                    if (this.onComplete != null)
                    {
                        this.onComplete();
                    }
                }
            }
            protected void SetAngle(Vector3 src, Vector3 des, float radio)
            {
                if (target == null)
                {
                    return;
                }
                if (useLocal)
                {
                    // useLerp true blends the raw numbers, so 350 to 10 sweeps back through 180, a
                    // 340° turn; this is the only way to rotate through more than 180° on an axis,
                    // for example 0 to 270.
                    if (useLerp)
                    {
                        target.localEulerAngles = Vector3.Lerp(src, des, radio);
                    }
                    else
                    {
                        // Each Euler component takes the short way round, so going from 350 to 10
                        // on one axis turns through 20 degrees rather than 340.
                        target.localEulerAngles = new Vector3(Mathf.LerpAngle(src.x, des.x, radio), Mathf.LerpAngle(src.y, des.y, radio), Mathf.LerpAngle(src.z, des.z, radio));
                    }
                }
                else
                {
                    // World-space version of the same choice between raw blending and shortest-arc
                    // blending.
                    if (useLerp)
                    {
                        target.eulerAngles = Vector3.Lerp(src, des, radio);
                    }
                    else
                    {
                        target.eulerAngles = new Vector3(Mathf.LerpAngle(src.x, des.x, radio), Mathf.LerpAngle(src.y, des.y, radio), Mathf.LerpAngle(src.z, des.z, radio));
                    }
                }
            }
        }

        /// <summary>
        /// Rotates by blending quaternions, which avoids the per-axis wrap issues of Euler
        /// interpolation; the start rotation is captured at creation.
        /// </summary>
        private class Rotate2Path : UTween2Path
        {
            private Quaternion source;
            private Quaternion destination;
            public Rotate2Path(Transform target, Quaternion destination, float time, MoveType moveType, bool useLocal, Action onComplete)
                : base(target, time, moveType, useLocal, onComplete)
            {
                this.target = target;
                // The start is read in the space chosen by useLocal; the fields assigned around it
                // hold the same values the base constructor already set.
                this.source = useLocal ? target.localRotation : target.rotation;
                this.destination = destination;
                this.useLocal = useLocal;
                this.onComplete = onComplete;
                this.startTime = Time.time;
                this.totalTime = time;
                this.moveType = moveType;
                if (useLocal)
                {
                    target.localRotation = source;
                }
                else
                {
                    target.rotation = source;
                }
            }
        
            public override void Run()
            {
                this.SetRotation(this.source, this.destination, this.Radio);
                if (this.normalizedTime > 1)
                {
                    this.SetRotation(this.source, this.destination, 1);
                    this.IsComplete = true;
                    if (this.onComplete != null)
                    {
                        this.onComplete();
                    }
                }
            }

            protected void SetRotation(Quaternion src, Quaternion des, float radio)
            {
                if (target == null)
                {
                    return;
                }
                if (useLocal)
                {
                    // Quaternion.Lerp clamps its factor, so Radio values above 1 hold at the
                    // destination.
                    target.localRotation = Quaternion.Lerp(src, des, radio);
                }
                else
                {
                    target.rotation = Quaternion.Lerp(src, des, radio);
                }
            }
        }
        #endregion

        #region 缩放
        /// <summary>
        /// Interpolates localScale between two given vectors; the useLocal flag passed to the base
        /// is not read here.
        /// </summary>
        private class ScalePath : UTween2Path
        {
            private Vector3 source;
            private Vector3 destination;
            public ScalePath(Transform target, Vector3 source, Vector3 destination, float time, MoveType moveType, Action onComplete)
                : base(target, time, moveType, true, onComplete)
            {
                this.source = source;
                this.destination = destination;
                // The target snaps to the source scale at once, which can be a visible jump when
                // the source differs from the current scale.
                target.localScale = this.source;
            }
        
            public override void Run()
            {
                this.SetScale(this.source, this.destination, this.Radio);
                if (this.normalizedTime > 1)
                {
                    this.SetScale(this.source, this.destination, 1);
                    this.IsComplete = true;
                    if (this.onComplete != null)
                    {
                        this.onComplete();
                    }
                }
            }
            /// <summary>
            /// 设置缩放
            /// </summary>
            /// <param name="src">Source.</param>
            /// <param name="des">Des.</param>
            /// <param name="radio">Radio.</param>
            protected void SetScale(Vector3 src, Vector3 des, float radio)
            {
                // The implicit bool test is false for a destroyed Transform, so scaling stops
                // quietly while the path still times out.
                if (target)
                {
                    target.localScale = Vector3.Lerp(src, des, radio);
                }
            }
        }
        #endregion

        #region 材质颜色

        /// <summary>
        /// Blends the colors of one or more materials. Source, destination and materials are
        /// parallel arrays indexed by the same i.
        /// </summary>
        private class MaterialColorPath : UTween2Path
        {
            private Color[] source;
            private Color[] destination;
            private Material[] materials;

            public MaterialColorPath(Transform target, Color source, Color destination, float time, MoveType moveType, Action onComplete)
                : base(target, time, moveType, true, onComplete)
            {
                this.source = new Color[] { source };
                this.destination = new Color[] { destination };

                // Single-color form: only the renderer's first material, through
                // Renderer.material, paired with one-element color arrays.
                materials = new Material[] { target.GetComponent<Renderer>().material };

                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i].color = this.source[i];
                }
            }

            public MaterialColorPath(Transform target, Color[] source, Color[] destination, float time, MoveType moveType, bool containChild, Action onComplete)
                : base(target, time, moveType, true, onComplete)
            {
                this.source = source;
                this.destination = destination;

                if (containChild)
                {
                    List<Material> matsTmp = new List<Material>();
                    Array.ForEach(target.GetComponentsInChildren<Renderer>(), x => matsTmp.AddRange(x.materials));
                    materials = matsTmp.ToArray();
                }
                else
                {
                    materials = target.GetComponent<Renderer>().materials;
                }

                // source and destination must have an entry for every gathered material; the loop
                // indexes them by the material index.
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i].color = source[i];
                }
            }

            public override void Run()
            {
                this.SetColor(this.Radio);
                if (this.normalizedTime > 1)
                {
                    this.SetColor(1);
                    this.IsComplete = true;
                    if (this.onComplete != null)
                    {
                        this.onComplete();
                    }
                }
            }
            /// <summary>
            /// Each material gets Color.Lerp of its own start and end color; for example, black to
            /// white at 0.5 gives mid grey.
            /// </summary>
            private void SetColor(float radio)
            {
                for (int i = 0; i < this.materials.Length; i++)
                {
                    var color = Color.Lerp(this.source[i], this.destination[i], radio);
                    this.materials[i].color = color;
                }
            }
        }

        /// <summary>
        /// Color tween on a bare Material with no transform. It is keyed by the public material
        /// field for replacement and is reachable only through RemovePath or RemoveAllTweens.
        /// </summary>
        private class MaterialColorPath2 : UTween2Path
        {
            private Color source;
            private Color destination;

            public Material material;
            public MaterialColorPath2(Material material, Color source, Color destination, float time, MoveType moveType, Action onComplete)
                : base(null, time, moveType, true, onComplete)
            {
                this.source = source;
                this.destination = destination;
                this.material = material;

                // The material snaps to the start color when the path is built.
                material.color = source;
            }
            public override void Run()
            {
                this.SetColor(this.Radio);
                if (this.normalizedTime > 1)
                {
                    this.SetColor(1);
                    this.IsComplete = true;
                    if (this.onComplete != null)
                    {
                        this.onComplete();
                    }
                }
            }
            /// <summary>
            /// Color.Lerp clamps the factor, so the final color equals destination once Radio
            /// passes 1.
            /// </summary>
            private void SetColor(float radio)
            {
                var color = Color.Lerp(this.source, this.destination, radio);
                this.material.color = color;
            }
        }

        #endregion

        #region 渐隐渐现
        /// <summary>
        /// Fades the alpha of every material under target, including children, toward one shared
        /// end alpha, while each material keeps its own starting alpha.
        /// </summary>
        private class FadePath : UTween2Path
        {
            private Shader shader;
            private float[] source;
            private float destination;
            private List<Material> materials = new List<Material>();
        
            public FadePath(Transform target, Shader shader, float? source, float destination, float time, MoveType moveType, Action onComplete)
                : base(target, time, moveType, true, onComplete)
            {
                this.destination = destination;
                this.shader = shader;
                // Collects materials renderer by renderer, in GetComponentsInChildren order, into
                // one list that the source array mirrors index by index.
                foreach (var item in target.GetComponentsInChildren<Renderer>())
                {
                    materials.AddRange(item.materials);
                }
        
                if (!source.HasValue)// 如果外界不提供透明度起始，则从现有材质读取。
                {
                    // No start alpha given: each material starts from its own current alpha, and
                    // neither shader nor color is changed up front.
                    this.source = materials.ConvertAll(x => x.color.a).ToArray();
                }
                else
                {
                    // A given start alpha is copied into every slot, so all materials start equal
                    // even when their current alphas differ.
                    this.source = new float[materials.Count];
                    for (int i = 0; i < this.source.Length; i++)
                    {
                        this.source[i] = source.Value;
                    }
        
                    for (int i = 0; i < materials.Count; i++)
                    {
                        var mat = materials[i];
                        // The shader is swapped only in this branch, before the start alpha is
                        // applied to each material.
                        mat.shader = shader;
                        mat.color = mat.color.AddAlpha(source.Value);
                    }
                }
            }
        
            public override void Run()
            {
                this.Set(this.Radio);
                if (this.normalizedTime > 1)
                {
                    this.Set(1);
                    this.IsComplete = true;
                    if (this.onComplete != null)
                    {
                        this.onComplete();
                    }
                }
            }
        
            /// <summary>
            /// Reads each material's current color every step and passes it through AddAlpha with
            /// the blended alpha, so the color written depends on the material's state at that
            /// moment. Example: source 1, destination 0, radio 0.25 gives alpha 0.75.
            /// </summary>
            private void Set(float radio)
            {
                for (int i = 0; i < this.materials.Count; i++)
                {
                    var mat = this.materials[i];
                    var alpha = Mathf.Lerp(this.source[i], this.destination, radio);
                    mat.color = mat.color.AddAlpha(alpha);
                }
            }
        }
        #endregion

        #region 相机矩形
        /// <summary>
        /// Blends a camera's viewport rect field by field between two rects.
        /// </summary>
        private class CamRectPath : UTween2Path
        {
            private Camera camera;
            private Rect source;
            private Rect destination;
            public CamRectPath(Transform target, Rect source, Rect destination, float time, MoveType moveType, Action onComplete)
                : base(target, time, moveType, true, onComplete)
            {
                this.source = source;
                this.destination = destination;
                // The target must have a Camera; it is found once here and reused for every step.
                this.camera = target.GetComponent<Camera>();
                camera.rect = this.source;
            }
        
            public override void Run()
            {
                this.Set(this.source, this.destination, this.Radio);
                if (this.normalizedTime > 1)
                {
                    this.Set(this.source, this.destination, 1);
                    this.IsComplete = true;
                    if (this.onComplete != null)
                    {
                        this.onComplete();
                    }
                }
            }
            /// <summary>
            /// Setter.
            /// </summary>
            /// <param name="src">Source.</param>
            /// <param name="des">Des.</param>
            /// <param name="radio">Radio.</param>
            protected void Set(Rect src, Rect des, float radio)
            {
                // Each field is blended separately: (0,0,1,1) to (0.5,0,0.5,1) at 0.5 gives
                // (0.25,0,0.75,1). The implicit bool test skips a destroyed camera.
                if (camera)
                {
                    this.camera.rect = new Rect(Mathf.Lerp(src.x, des.x, radio),
                        Mathf.Lerp(src.y, des.y, radio),
                        Mathf.Lerp(src.width, des.width, radio),
                        Mathf.Lerp(src.height, des.height, radio));
                }
            }
        }
        #endregion

        #region FoV
        /// <summary>
        /// Blends a camera's field of view; the Camera is taken from the target transform once.
        /// </summary>
        private class CamFovPath : UTween2Path
        {
            private Camera camera;
            private float source;
            private float destination;
            public CamFovPath(Transform target, float source, float destination, float time, MoveType moveType, Action onComplete)
                : base(target, time, moveType, true, onComplete)
            {
                this.source = source;
                this.destination = destination;
                this.camera = target.GetComponent<Camera>();
                camera.fieldOfView = this.source;
            }
            public override void Run()
            {
                this.Set(this.source, this.destination, this.Radio);
                if (this.normalizedTime > 1)
                {
                    this.Set(this.source, this.destination, 1);
                    this.IsComplete = true;
                    if (this.onComplete != null)
                    {
                        this.onComplete();
                    }
                }
            }
            /// <summary>
            /// Setter.
            /// </summary>
            /// <param name="src">起始值.</param>
            /// <param name="des">结束值.</param>
            /// <param name="radio">比重.</param>
            protected void Set(float src, float des, float radio)
            {
                // Example: 60 to 30 at radio 0.5 gives 45. A destroyed camera is skipped by the
                // implicit bool test.
                if (camera)
                {
                    this.camera.fieldOfView = Mathf.Lerp(src, des, radio);
                }
            }
        }
        #endregion

        #region OrthoSize

        /// <summary>
        /// 摄像机Zoom
        /// </summary>
        private class CameraOrthoSizePath : UTween2Path
        {
            /// <summary>
            /// Start and end orthographic sizes; the start is written to the camera in the
            /// constructor.
            /// </summary>
            private float srcOrtho;
            private float desOrtho;
            public Camera camera;

            public CameraOrthoSizePath(Transform transform, float srcOrtho, float desOrtho, float time, MoveType moveType, Action onComplete)
                : base(transform, time, moveType, true, onComplete)
            {
                this.srcOrtho = srcOrtho;
                this.desOrtho = desOrtho;
                // trans must carry a Camera, which is found once here and reused by every step.
                this.camera = transform.GetComponent<Camera>();
                camera.orthographicSize = this.srcOrtho;
            }
            public override void Run()
            {
                this.SetOrthoSize(this.Radio);
                if (this.normalizedTime > 1)
                {
                    this.SetOrthoSize(1);
                    this.IsComplete = true;
                    if (this.onComplete != null)
                    {
                        this.onComplete();
                    }
                }
            }

            /// <summary>
            /// Mathf.Lerp clamps its factor, so 5 to 10 at radio 0.5 gives 7.5, and any radio above
            /// 1 gives 10.
            /// </summary>
            private void SetOrthoSize(float radio)
            {
                var camOrtho = Mathf.Lerp(this.srcOrtho, this.desOrtho, radio);
                this.camera.orthographicSize = camOrtho;
            }

        }
        #endregion
    }
}
