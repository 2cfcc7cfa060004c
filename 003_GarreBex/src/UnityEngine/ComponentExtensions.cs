/*
 * Extension methods on Unity components that pass transform, visibility, layer, hierarchy and
 * lookup work on to the component's Transform or GameObject. Most setters first run the receiver
 * through CheckArgumentNull with their own name, make one change, and return the same instance
 * typed as T, so calls chain, for example button.SetParent(panel).SetLocalScale(1f).Show().
 * Methods ending in Gracefully replace that check with a logged warning and a null return. Methods
 * ending in Delay do the same work later, in a SmartTimer completion callback. Name lookups try a
 * Transform.Find path first, then compare trimmed names across all descendants, inactive ones
 * included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreBex.CSharp;
using GarreBex.Unity;
using GarreBex.Unity.Internal;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Stateless static class: each member acts only on the receiver's transform or gameObject, or
    /// on what it gets from the helpers it calls, so calls on different components do not affect
    /// each other through this class.
    /// </summary>
    public static class ComponentExtensions
    {
        /// <summary>
        /// Generic over T so the caller gets back its own concrete type rather than Component,
        /// which keeps a chain typed; the transform setters below all repeat this check, forward,
        /// return-the-receiver pattern.
        /// </summary>
        public static T SetLocalPosition<T>(this T component, Vector3 localPos) where T : Component
        {
            component.CheckArgumentNull("SetLocalPosition");
            component.transform.SetLocalPosition(localPos);
            return component;
        }

        public static T SetLocalPosition<T>(this T component, float localPosX, float localPosY, float localPosZ) where T : Component
        {
            component.CheckArgumentNull("SetLocalPosition");
            component.transform.SetLocalPosition(localPosX, localPosY, localPosZ);
            return component;
        }

        public static T SetLocalPositionX<T>(this T component, float x) where T : Component
        {
            component.CheckArgumentNull("SetLocalPositionX");
            component.transform.SetLocalPositionX(x);
            return component;
        }
        public static T SetLocalPositionY<T>(this T component, float y) where T : Component
        {
            component.CheckArgumentNull("SetLocalPositionY");
            component.transform.SetLocalPositionY(y);
            return component;
        }
        public static T SetLocalPositionZ<T>(this T component, float localPosZ) where T : Component
        {
            component.CheckArgumentNull("SetLocalPositionZ");
            component.transform.SetLocalPositionZ(localPosZ);
            return component;
        }
        public static T LocalPositionIdentity<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("LocalPositionIdentity");
            component.transform.LocalPositionIdentity();
            return component;
        }
        /// <summary>
        /// Getters return the value itself rather than the component, so they end a chain;
        /// localPosition is relative to the parent and equals the world position only when the
        /// object sits at the scene root.
        /// </summary>
        public static Vector3 GetLocalPosition<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("GetLocalPosition");
            return component.transform.localPosition;
        }

        public static T SetLocalRotation<T>(this T component, Quaternion localRotation) where T : Component
        {
            component.CheckArgumentNull("SetLocalRotation");
            component.transform.SetLocalRotation(localRotation);
            return component;
        }

        public static T LocalRotationIdentity<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("LocalRotationIdentity");
            component.transform.LocalRotationIdentity();
            return component;
        }

        public static Quaternion GetLocalRotation<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("GetLocalRotation");
            return component.transform.localRotation;
        }
        public static T SetLocalEulerAngles<T>(this T component, Vector3 localAngle) where T : Component
        {
            component.CheckArgumentNull("SetLocalEulerAngles");
            component.transform.SetLocalEulerAngles(localAngle);
            return component;
        }
        public static T SetLocalEulerAngles<T>(this T component, float localAngleX, float localAngleY, float localAngleZ) where T : Component
        {
            component.CheckArgumentNull("SetLocalEulerAngles");
            component.transform.SetLocalEulerAngles(localAngleX, localAngleY, localAngleZ);
            return component;
        }
        /// <summary>
        /// Two-angle overload: only X and Y are passed on, and whatever happens to Z is decided by
        /// the Transform overload it forwards to.
        /// </summary>
        public static T SetLocalEulerAngles<T>(this T component, float localAngleX, float localAngleY) where T : Component
        {
            component.CheckArgumentNull("SetLocalEulerAngles");
            component.transform.SetLocalEulerAngles(localAngleX, localAngleY);
            return component;
        }
        public static T LocalEulerAnglesIdentity<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("LocalEulerAnglesIdentity");
            component.transform.LocalEulerAnglesIdentity();
            return component;
        }
        public static T SetLocalEulerAnglesX<T>(this T component, float localAngleX) where T : Component
        {
            component.CheckArgumentNull("SetLocalEulerAnglesX");
            component.transform.SetLocalEulerAnglesX(localAngleX);
            return component;
        }
        public static T SetLocalEulerAnglesY<T>(this T component, float localAngleY) where T : Component
        {
            component.CheckArgumentNull("SetLocalEulerAnglesY");
            component.transform.SetLocalEulerAnglesY(localAngleY);
            return component;
        }
        public static T SetLocalEulerAnglesZ<T>(this T component, float localAngleZ) where T : Component
        {
            component.CheckArgumentNull("SetLocalEulerAnglesZ");
            component.transform.SetLocalEulerAnglesZ(localAngleZ);
            return component;
        }
        /// <summary>
        /// Unity reads local Euler angles back from the stored rotation in its own normalized
        /// range, so an angle set as -90 can be returned as 270.
        /// </summary>
        public static Vector3 GetLocalEulerAngles<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("GetLocalEulerAngles");
            return component.transform.localEulerAngles;
        }

        /// <summary>
        /// Hides without deactivating: the GameObject stays active, so its components keep running
        /// while it is drawn at zero size.
        /// </summary>
        public static T HideByScale<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("ShowByScale");
            component.transform.SetLocalScale(Vector3.zero);
            return component;
        }
        /// <summary>
        /// Restores the scale to exactly (1,1,1), not to the scale the object had before
        /// HideByScale, so an object authored at scale 2 comes back at scale 1.
        /// </summary>
        public static T ShowByScale<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("ShowByScale");
            component.transform.SetLocalScale(Vector3.one);
            return component;
        }

        public static T SetLocalScale<T>(this T component, Vector3 localScale) where T : Component
        {
            component.CheckArgumentNull("SetLocalScale");
            component.transform.SetLocalScale(localScale);
            return component;
        }
        public static T SetLocalScale<T>(this T component, float localPosXYZ) where T : Component
        {
            component.CheckArgumentNull("SetLocalScale");
            component.transform.SetLocalScale(localPosXYZ);
            return component;
        }
        public static T SetLocalScale<T>(this T component, float localPosX, float localPosY, float localPosZ) where T : Component
        {
            component.CheckArgumentNull("SetLocalScale");
            component.transform.SetLocalScale(localPosX, localPosY, localPosZ);
            return component;
        }

        public static T SetLocalScaleX<T>(this T component, float localPosX) where T : Component
        {
            component.CheckArgumentNull("SetLocalScaleX");
            component.transform.SetLocalScaleX(localPosX);
            return component;
        }

        public static T SetLocalScaleY<T>(this T component, float localPosY) where T : Component
        {
            component.CheckArgumentNull("SetLocalScaleY");
            component.transform.SetLocalScaleY(localPosY);
            return component;
        }

        public static T SetLocalScaleZ<T>(this T component, float localPosZ) where T : Component
        {
            component.CheckArgumentNull("SetLocalScaleZ");
            component.transform.SetLocalScaleZ(localPosZ);
            return component;
        }
        public static T LocalScaleIdentity<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("SetLocalScaleIdentity");
            component.transform.LocalScaleIdentity();
            return component;
        }
        public static Vector3 GetLocalScale<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("GetLocalScale");
            return component.transform.localScale;
        }



        public static T Identity<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("Identity");
            component.transform.Identity();
            return component;
        }
        public static T LocalIdentity<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("LocalIdentity");
            component.transform.LocalIdentity();
            return component;
        }

        /// <summary>
        /// World-space counterparts of the local setters above; every ancestor's transform affects
        /// them, so the localPosition they produce depends on the current parent.
        /// </summary>
        public static T SetPosition<T>(this T component, Vector3 position) where T : Component
        {
            component.CheckArgumentNull("SetPosition");
            component.transform.SetPosition(position);
            return component;
        }
        public static T SetPosition<T>(this T component, float posX, float posY, float posZ) where T : Component
        {
            component.CheckArgumentNull("SetPosition");
            component.transform.SetPosition(posX, posY, posZ);
            return component;
        }
        public static T SetPosition<T>(this T component, float posX, float posY) where T : Component
        {
            component.CheckArgumentNull("SetPosition");
            component.transform.SetPosition(posX, posY);
            return component;
        }
        public static T PositionIdentity<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("PositionIdentity");
            component.transform.PositionIdentity();
            return component;
        }
        public static T SetPositionX<T>(this T component, float posX) where T : Component
        {
            component.CheckArgumentNull("SetPositionX");
            component.transform.SetPositionX(posX);
            return component;
        }
        public static T SetPositionY<T>(this T component, float posY) where T : Component
        {
            component.CheckArgumentNull("SetPositionY");
            component.transform.SetPositionY(posY);
            return component;
        }
        public static T SetPositionZ<T>(this T component, float posZ) where T : Component
        {
            component.CheckArgumentNull("SetPositionZ");
            component.transform.SetPositionZ(posZ);
            return component;
        }
        /// <summary>
        /// Returns the world position, which equals GetLocalPosition only at the scene root or
        /// under parents with identity transforms.
        /// </summary>
        public static Vector3 GetPosition<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("GetPosition");
            return component.transform.position;
        }
        public static T RotationIdentity<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("RotationIdentity");
            component.transform.RotationIdentity();
            return component;
        }
        public static T SetRotation<T>(this T component, Quaternion rotation) where T : Component
        {
            component.CheckArgumentNull("SetRotation");
            component.transform.SetRotation(rotation);
            return component;
        }
        public static Quaternion GetRotation<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("GetRotation");
            return component.transform.rotation;
        }
        public static T SetEulerAngles<T>(this T component, Vector3 angle) where T : Component
        {
            component.CheckArgumentNull("SetEulerAngles");
            component.transform.SetEulerAngles(angle);
            return component;
        }
        public static T SetEulerAngles<T>(this T component, float angleX, float angleY, float angleZ) where T : Component
        {
            component.CheckArgumentNull("SetEulerAngles");
            component.transform.SetEulerAngles(angleX, angleY, angleZ);
            return component;
        }

        public static T SetEulerAngles<T>(this T component, float angleX, float angleY) where T : Component
        {
            component.CheckArgumentNull("SetEulerAngles");
            component.transform.SetEulerAngles(angleX, angleY);
            return component;
        }

        public static T EulerAnglesIdentity<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("EulerAnglesIdentity");
            component.transform.EulerAnglesIdentity();
            return component;
        }

        public static T SetEulerAnglesX<T>(this T component, float angleX) where T : Component
        {
            component.CheckArgumentNull("SetEulerAnglesX");
            component.transform.SetEulerAnglesX(angleX);
            return component;
        }
        public static T SetEulerAnglesY<T>(this T component, float angleY) where T : Component
        {
            component.CheckArgumentNull("SetEulerAnglesY");
            component.transform.SetEulerAnglesY(angleY);
            return component;
        }
        public static T SetEulerAnglesZ<T>(this T component, float angleZ) where T : Component
        {
            component.CheckArgumentNull("SetEulerAnglesZ");
            component.transform.SetEulerAnglesZ(angleZ);
            return component;
        }
        public static Vector3 GetEulerAngles<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("GetEulerAngles");
            return component.transform.eulerAngles;
        }

        /// <summary>
        /// Acts on the whole GameObject, so every component on it is switched on or off, not just
        /// this one, and deactivating it also takes its descendants out of the active hierarchy.
        /// </summary>
        public static T SetActive<T>(this T component, bool active) where T : Component
        {
            component.CheckArgumentNull("SetActive<T>");
            component.gameObject.SetActive(active);
            return component;
        }

        /// <summary>
        /// Passes the call on to the GameObject's Show helper, after the same CheckArgumentNull
        /// guard the transform setters use.
        /// </summary>
        public static T Show<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("Show<T>");
            component.gameObject.Show();
            return component;
        }

        /// <summary>
        /// Unity's overloaded == treats a destroyed component as null, so a destroyed receiver also
        /// takes this warning path and returns null instead of reaching gameObject.
        /// </summary>
        public static T ShowGracefully<T>(this T component) where T : Component
        {
            if (component == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<ComponentExtensions.ShowGracefully>");
                return null;
            }
            component.gameObject.Show();
            return component;
        }
        /// <summary>
        /// show[safe]
        /// </summary>
        public static T ShowDelay<T>(this T component, float time) where T : Component
        {
            component.CheckArgumentNull("ShowDelay<T>");
            // Only schedules the work: the timer's completion callback uses the captured component
            // as it is when the timer fires, and the null check above runs only at call time.
            SmartTimer.Subscribe((time), false).OnComplete(() =>
            {
                component.gameObject.Show();
            }).Start();

            // Returned at once, so a call chained after ShowDelay runs before the delayed show
            // happens.
            return component;
        }
        /// <summary>
        /// show[wenjian]
        /// </summary>
        public static T ShowDelayGracefully<T>(this T component, float time) where T : Component
        {
            if (component == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<ComponentExtensions.ShowDelayGracefully>");
                return null;
            }
            // Same scheduling as ShowDelay; only the null handling before it differs, returning
            // null with a warning instead of calling CheckArgumentNull.
            SmartTimer.Subscribe((time), false).OnComplete(() =>
            {
                component.gameObject.Show();
            }).Start();

            return component;
        }
        public static T Hide<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("Hide<T>");
            component.gameObject.Hide();
            return component;
        }
        /// <summary>
        /// Warning-and-null counterpart of Hide, for callers that may hold a missing or destroyed
        /// component.
        /// </summary>
        public static T HideGracefully<T>(this T component) where T : Component
        {
            if (component == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<ComponentExtensions.HideGracefully>");
                return null;
            }
            component.gameObject.Hide();
            return component;
        }

        /// <summary>
        /// hide[safe]
        /// </summary>
        public static T HideDelay<T>(this T component, float time) where T : Component
        {
            component.CheckArgumentNull("HideDelay<T>");
            // The hide happens inside the timer's completion callback, so the object stays visible
            // for the whole delay and the return below comes first.
            SmartTimer.Subscribe((time), false).OnComplete(() =>
            {
                component.gameObject.Hide();
            }).Start();

            return component;
        }
        /// <summary>
        /// hide[wenjian]
        /// </summary>
        public static T HideDelayGracefully<T>(this T component, float time) where T : Component
        {
            if (component == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<ComponentExtensions.HideDelayGracefully>");
                return null;
            }
            SmartTimer.Subscribe((time), false).OnComplete(() =>
            {
                component.gameObject.Hide();
            }).Start();
            return component;
        }
        /// <summary>
        /// show
        /// </summary>
        public static T ShowChildren<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("ShowChildren<T>");
            // Enumerating a Transform yields only its direct children, so each child is shown but
            // grandchildren keep their own state, and this component's own object is not touched.
            foreach (Transform item in component.transform)
                item.Show();
            return component;
        }

        /// <summary>
        /// show[safe]
        /// </summary>
        public static T ShowChildrenDelay<T>(this T component, float delay) where T : Component
        {
            component.CheckArgumentNull("ShowChildrenDelay<T>");
            // Children are enumerated when the timer fires, not now, so children added or removed
            // during the delay are counted as they are at that moment.
            SmartTimer.Subscribe((delay), false).OnComplete(() =>
            {
                foreach (Transform item in component.transform)
                    item.Show();
            }).Start();
            return component;
        }
        /// <summary>
        /// show[wenjian]
        /// </summary>
        public static T ShowChildrenGracefully<T>(this T component) where T : Component
        {
            if (component == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<ComponentExtensions.ShowChildrenGracefully>");
                return null;
            }
            // Same direct-children loop as ShowChildren; only the null path differs, logging a
            // warning and returning null.
            foreach (Transform item in component.transform)
                item.Show();
            return component;
        }

        /// <summary>
        /// show[wenjian]
        /// </summary>
        public static T ShowChildrenDelayGracefully<T>(this T component, float delay) where T : Component
        {
            if (component == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<ComponentExtensions.ShowChildrenDelayGracefully>");
                return null;
            }
            SmartTimer.Subscribe((delay), false).OnComplete(() =>
            {
                foreach (Transform item in component.transform)
                    item.Show();
            }).Start();
            return component;
        }

        /// <summary>
        /// hide
        /// </summary>
        public static T HideChildren<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("HideChildren<T>");
            foreach (Transform item in component.transform)
                item.Hide();
            return component;
        }

        /// <summary>
        /// hide[safe]
        /// </summary>
        public static T HideChildrenDelay<T>(this T component, float delay) where T : Component
        {
            component.CheckArgumentNull("HideChildrenDelay<T>");
            SmartTimer.Subscribe((delay), false).OnComplete(() =>
            {
                foreach (Transform item in component.transform)
                    item.Hide();
            }).Start();
            return component;
        }

        /// <summary>
        /// hide[wenjian]
        /// </summary>
        public static T HideChildrenGracefully<T>(this T component) where T : Component
        {
            if (component == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<ComponentExtensions.HideChildrenGracefully>");
                return null;
            }
            foreach (Transform item in component.transform)
                item.Hide();
            return component;
        }

        /// <summary>
        /// hide[wenjian]
        /// </summary>
        public static T HideChildrenDelayGracefully<T>(this T component, float delay) where T : Component
        {
            if (component == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<ComponentExtensions.HideChildrenDelayGracefully>");
                return null;
            }
            SmartTimer.Subscribe((delay), false).OnComplete(() =>
            {
                foreach (Transform item in component.transform)
                    item.Hide();
            }).Start();
            return component;
        }

        /// <summary>
        /// show
        /// </summary>
        public static T ShowRendererUnderThis<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("ShowRendererUnderThis<T>");
            // GetComponentsInChildren without an argument skips inactive objects and includes this
            // component's own GameObject, so renderers under inactive children are left as they
            // are; only Renderer.enabled changes, and the objects stay active.
            foreach (var item in component.GetComponentsInChildren<Renderer>())
                item.enabled = true;
            return component;
        }

        /// <summary>
        /// show[safe]
        /// </summary>
        public static T ShowRendererUnderThisDelay<T>(this T component, float time) where T : Component
        {
            component.CheckArgumentNull("ShowRendererUnderThis<T>");
            SmartTimer.Subscribe((time), false).OnComplete(() =>
            {
                // The renderer list is collected when the timer fires, so renderers created during
                // the delay are enabled too.
                foreach (var item in component.GetComponentsInChildren<Renderer>())
                    item.enabled = true;
            }).Start();
            return component;
        }

        /// <summary>
        /// show[wenjian]
        /// </summary>
        public static T ShowRendererUnderThisGracefully<T>(this T component) where T : Component
        {
            if (component == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<ComponentExtensions.ShowRendererUnderThisGracefully<T>>");
                return null;
            }
            // Same walk as ShowRendererUnderThis, reached only after the null test above.
            foreach (var item in component.GetComponentsInChildren<Renderer>())
                item.enabled = true;
            return component;
        }

        /// <summary>
        /// show[wenjian]
        /// </summary>
        public static T ShowRendererUnderThisDelayGracefully<T>(this T component, float time) where T : Component
        {
            if (component == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<ComponentExtensions.ShowRendererUnderThisGracefully<T>>");
                return null;
            }
            SmartTimer.Subscribe((time), false).OnComplete(() =>
            {
                foreach (var item in component.GetComponentsInChildren<Renderer>())
                    item.enabled = true;
            }).Start();
            return component;
        }

        /// <summary>
        /// hide
        /// </summary>
        public static T HideRendererUnderThis<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("HideRendererUnderThis<T>");
            // Turns off drawing only: the GameObjects stay active, so scripts and colliders under
            // this object keep working while nothing is rendered.
            foreach (var item in component.GetComponentsInChildren<Renderer>())
                item.enabled = false;
            return component;
        }

        /// <summary>
        /// hide[safe]
        /// </summary>
        public static T HideRendererUnderThisDelay<T>(this T component, float time) where T : Component
        {
            component.CheckArgumentNull("HideRendererUnderThisDelay<T>");
            // Renderers are collected at fire time, the same as in the delayed show variant.
            SmartTimer.Subscribe((time), false).OnComplete(() =>
            {
                foreach (var item in component.GetComponentsInChildren<Renderer>())
                    item.enabled = false;
            }).Start();
            return component;
        }

        /// <summary>
        /// hide[wenjian]
        /// </summary>
        public static T HideRendererUnderThisGracefully<T>(this T component) where T : Component
        {
            if (component == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<ComponentExtensions.HideRendererUnderThisGracefully<T>>");
                return null;
            }
            foreach (var item in component.GetComponentsInChildren<Renderer>())
                item.enabled = false;
            return component;
        }

        /// <summary>
        /// hide[wenjian]
        /// </summary>
        public static T HideRendererUnderThisDelayGracefully<T>(this T component, float time) where T : Component
        {
            if (component == null)
            {
                Debug.LogWarning("Param is null From : ExtensionMethod<ComponentExtensions.HideRendererUnderThisDelayGracefully<T>>");
                return null;
            }
            SmartTimer.Subscribe((time), false).OnComplete(() =>
            {
                foreach (var item in component.GetComponentsInChildren<Renderer>())
                    item.enabled = false;
            }).Start();
            return component;
        }

        /// <summary>
        /// Changes the layer of this object only; children keep their layers, and SetLayerUnderThis
        /// covers the descendants.
        /// </summary>
        public static T SetLayer<T>(this T component, int layer) where T : Component
        {
            component.CheckArgumentNull("SetLayer<T>");
            component.gameObject.layer = layer;
            return component;
        }

        public static T SetLayerUnderThis<T>(this T component, int layer) where T : Component
        {
            component.CheckArgumentNull("SetLayer<T>");
            // The lambda assigns the same layer number to every GameObject that
            // ExecuteWithChildren hands it.
            component.gameObject.ExecuteWithChildren(x => x.layer = layer);
            return component;
        }

        public static T SetLayer<T>(this T component, string layerName) where T : Component
        {
            component.CheckArgumentNull("SetLayer<T>");
            // LayerMask.NameToLayer returns -1 for a name not defined in the project, and that
            // value is assigned unchanged.
            component.gameObject.layer = LayerMask.NameToLayer(layerName);
            return component;
        }

        public static T SetLayerUnderThis<T>(this T component, string layerName) where T : Component
        {
            component.CheckArgumentNull("SetLayer<T>");
            // The name is resolved once before the walk, so the lookup is not repeated for each
            // descendant.
            int layer = LayerMask.NameToLayer(layerName);
            component.gameObject.ExecuteWithChildren(x => x.layer = layer);
            return component;
        }

        /// <summary>
        /// Builds a slash-separated name path from this object up to its scene root; with
        /// parentsFirst true the root comes first.
        /// </summary>
        public static string GetHierarchyPath(this Component component, bool parentsFirst = true)
        {
            component.CheckArgumentNull("ComponentExtensions.GetHierarchyPath");
            List<string> entries = new List<string>();
            Transform current = component.transform;
            // The do-while adds this object's own name before looking at parents, so even a root
            // object yields one entry.
            do
            {
                entries.Add(current.name);
                current = current.parent;
            } while (current != null);
            if (parentsFirst)
            {
                // Names were gathered leaf first, so reversing puts the root at the front.
                entries.Reverse();
            }
            // Example: Button under Panel under Canvas gives "Canvas/Panel/Button", or
            // "Button/Panel/Canvas" when parentsFirst is false.
            return string.Join("/", entries.ToArray());
        }

        public static RectTransform GetRectTransform(this Component component)
        {
            component.CheckArgumentNull("GetRectTransform");
            return component.GetComponent<RectTransform>();
        }

        /// <summary>
        /// Returns null when the object is at the scene root, and also when the parent has no
        /// RectTransform.
        /// </summary>
        public static RectTransform GetParentRectTransform(this Component component)
        {
            component.CheckArgumentNull("GetRectTransform");
            // The root check keeps the next line from reading a component off a null parent.
            if (component.transform.parent == null)
                return null;
            return component.transform.parent.GetComponent<RectTransform>();
        }

        public static void SyncTransform<T>(this Component com, T desState) where T : Component
        {
            // Forwards with the target's GameObject, so both overloads share one implementation.
            SyncTransform(com, desState.gameObject);
        }

        public static void SyncTransform(this Component com, GameObject desState)
        {
            // Remembers the current parent so it can be restored as the last step.
            Transform p = com.GetParent();
            // Temporarily moves under the target's parent, so that copying the target's local
            // values reproduces its pose relative to that same parent.
            com.SetParent(desState.GetParent());
            // Local position, Euler angles and scale are copied in that order while both objects
            // share a parent.
            com.SetLocalPosition(desState.GetLocalPosition());
            com.SetLocalEulerAngles(desState.GetLocalEulerAngles());
            com.SetLocalScale(desState.GetLocalScale());
            // Transform.SetParent with one argument keeps the world pose, so after moving back the
            // component keeps the copied pose, and its local values are recomputed against the
            // original parent.
            com.SetParent(p);
        }
        public static T DestroyAllChildren<T>(this T component) where T : Component
        {
            component.CheckArgumentNull("DestroyAllChildren<T>");
            // childCount is read once before the loop; Object.Destroy takes effect at the end of
            // the frame, so the children keep their indices while the loop runs. Example: with 3
            // children, indices 0, 1 and 2 are each destroyed once.
            int count = component.transform.childCount;
            for (int index = 0; index < count; index++)
            {
                // Destroying the child GameObject also removes all of that child's own
                // descendants.
                UnityEngine.Object.Destroy(component.transform.GetChild(index).gameObject);
            }
            return component;
        }

        public static void DestroyObject(this Component com, Action action)
        {
            // Hands the whole GameObject and the callback to DestroyHelper.StartDestroy;
            // DestroyComponent below passes only the component instead.
            var helper = Unity3DUtility.GetOrAddComponent<DestroyHelper>();
            helper.StartDestroy(com.gameObject, action);
        }

        public static void DestroyComponent(this Component com, Action action)
        {
            var helper = Unity3DUtility.GetOrAddComponent<DestroyHelper>();
            // Same helper as DestroyObject, but the target is this component alone, so the
            // GameObject and its other components remain.
            helper.StartDestroy(com, action);
        }

        public static T Find<T>(this Component component, string name) where T : Component
        {
            component.CheckArgumentNull("Find<T>");
            // Transform.Find treats slashes as a path such as "Panel/Button" and searches below
            // this transform, not this object itself.
            var tsf = component.transform.Find(name);
            if (tsf != null)
                return tsf.GetComponent<T>();
            // Fallback: T is inferred as Component here, so FindFromChildren scans every component
            // on this object and all its descendants, inactive ones included, and compares names
            // with surrounding spaces trimmed. When the path lookup above finds an object that
            // lacks T, null has already been returned without reaching this search.
            var ret = component.FindFromChildren(name);
            if (ret != null)
                return ret.GetComponent<T>();
            return null;
        }

        public static T FindComponentInParentChain<T>(this Component component) where T : Component
        {
            component.CheckArgumentNull("FindComponentInParentChain<T>");
            // The component's own GameObject is checked first, so a match on the starting object
            // wins over any ancestor.
            T t = component.GetComponent<T>();

            Transform current = component.transform.parent;
            // Climbs one parent per pass and stops at the first match or after the root. Example:
            // with T only on the grandparent, the loop tests the parent, then the grandparent, and
            // returns it.
            while (current != null && t == null)
            {
                t = current.gameObject.GetComponent<T>();
                current = current.parent;
            }
            return t;
        }

        public static GameObject FindGo(this Component component, string name)
        {
            component.CheckArgumentNull("FindGo");
            // Tries the exact path first, as in Find<T>.
            var tsf = component.transform.Find(name);
            if (tsf != null)
                return tsf.gameObject;
            // 忽略空格后比较
            var ret = System.Array.Find<Transform>(component.transform.GetComponentsInChildren<Transform>(true),
                x => x.name.Trim() == name.Trim());
            // Array.Find returns null when no name matches, and that null is passed on through the
            // final return.
            if (ret != null)
                return ret.gameObject;
            return null;
        }

        private static T FindFromChildren<T>(this T t, string name) where T : Component
        {
            // The search includes the receiver's own object and inactive descendants, and trims
            // both names, so a child named "Button " matches " Button"; a null receiver gives null
            // without searching.
            return t == null ? null : t.GetComponentsInChildren<T>(true).Find(x => (x != null && x.name.Trim() == name.Trim()));
        }

        public static Transform GetChild(this Component component, int index)
        {
            component.CheckArgumentNull("GetChild");
            // Transform.GetChild throws for an index outside 0 to childCount - 1.
            return component.transform.GetChild(index);
        }

        public static T SetParent<T>(this T component, Transform parent) where T : Component
        {
            component.CheckArgumentNull("SetParent<T>");
            component.transform.SetParent(parent);
            return component;
        }

        public static T SetParent<T>(this T component, GameObject gameObject) where T : Component
        {
            component.CheckArgumentNull("SetParent<T>");
            // A null GameObject passes null to Transform.SetParent, which moves the object to the
            // scene root.
            component.transform.SetParent(gameObject == null ? null : gameObject.transform);
            return component;
        }

        public static Transform GetParent(this Component component)
        {
            component.CheckArgumentNull("GetParent");
            // Null at the scene root.
            return component.transform.parent;
        }

        /// <summary>convert each T[] element to its world position</summary>
        public static Vector3[] ToPositionArray<T>(this T[] components) where T : Component
        {
            components.CheckArgumentNull("ToPositionArray<T>");
            // ConvertAll keeps length and order: result[i] belongs to components[i], and an empty
            // array gives an empty array.
            return Array.ConvertAll(components, x => x.transform.position);
        }

        public static Vector3[] ToLocalPositionArray<T>(this T[] components) where T : Component
        {
            components.CheckArgumentNull("ToLocalPositionArray<T>");
            return Array.ConvertAll(components, x => x.transform.localPosition);
        }

        public static Quaternion[] ToRotationQuaternionArray<T>(this T[] components) where T : Component
        {
            components.CheckArgumentNull("ToLocalRotationQuaternionArray<T>");
            // Reads world rotations; the next method reads the parent-relative localRotation of
            // the same components.
            return Array.ConvertAll(components, x => x.transform.rotation);
        }

        public static Quaternion[] ToLocalRotationQuaternionArray<T>(this T[] components) where T : Component
        {
            components.CheckArgumentNull("ToLocalRotationQuaternionArray<T>");
            return Array.ConvertAll(components, x => x.transform.localRotation);
        }

        public static Vector3[] ToEulerAnglesArray<T>(this T[] components) where T : Component
        {
            components.CheckArgumentNull("ToEulerAnglesArray<T>");
            return Array.ConvertAll(components, x => x.transform.eulerAngles);
        }

        public static Vector3[] ToLocalEulerAnglesArray<T>(this T[] components) where T : Component
        {
            components.CheckArgumentNull("ToLocalEulerAnglesArray<T>");
            return Array.ConvertAll(components, x => x.transform.localEulerAngles);
        }

        public static GameObject[] ToGameObjectArray<T>(this T[] components) where T : Component
        {
            components.CheckArgumentNull("ToGameObjectArray<T>");
            // Useful for passing components to APIs that take GameObjects; several entries map to
            // the same GameObject when they sit on one object.
            return Array.ConvertAll(components, x => x.gameObject);
        }

        /// <summary>得到组件物体的尺寸 | 公式计算</summary>
        public static float GetObjectSize(this Component component)
        {
            component.CheckArgumentNull("GetObjectSize");
            // Uses the first Collider on this object, of any shape, not only box colliders.
            var box = component.GetComponent<Collider>();
            bool enabled = box.enabled;
            // A disabled collider reports empty bounds, so it is switched on just long enough to
            // measure.
            if (enabled == false)
                box.enabled = true;
            // Size is the bounds diagonal: min (0,0,0) and max (1,1,1) give √3 ≈ 1.732, not the
            // width of 1.
            float size = Vector3.Distance(box.bounds.max, box.bounds.min);
            // Puts the collider back in its earlier disabled state, so measuring leaves no lasting
            // change.
            if (enabled == false)
                box.enabled = false;
            return size;
        }

        public static T GetOrAddComponent<T>(this Component component) where T : Component
        {
            // Delegates to Unity3DUtility with this component's GameObject, so the lookup or add
            // happens on the object, not the component.
            return Unity3DUtility.GetOrAddComponent<T>(component.gameObject);
        }

        /// <summary>获取带改脚本的组件，可以过滤掉未激活的组件</summary>
        public static T GetComponentInChildren<T>(this Component com, bool includeInactive) where T : Component
        {
            // GetComponentsInChildren includes this component's own GameObject, so a match on the
            // object itself comes back before any child's.
            var listT = com.GetComponentsInChildren<T>(includeInactive);
            // An empty result gives null instead of indexing into an empty array.
            return listT.Length == 0 ? null : listT[0];
        }
        /// <summary>获取带改脚本的组件，可以过滤掉未激活的组件  包括子物体的组件的子物体要为无</summary>
        public static T GetComponentInFirstChildren<T>(this Component com, bool includeInactive) where T : Component
        {
            // Only direct children are checked; neither this object nor grandchildren are
            // searched.
            foreach (Transform item in com.transform)
            {
                T temp = item.GetComponent<T>();
                if (temp != null)
                {
                    // The condition reduces to activeSelf or includeInactive. activeSelf ignores
                    // parents, so a child switched on while this object is off still counts as
                    // active.
                    if (item.gameObject.activeSelf == true || (item.gameObject.activeSelf == false && includeInactive == true))
                    {
                        return temp;
                    }
                }
            }
            return null;
        }

        /// <summary>获取所有的子物体的带改脚本的物体，可以过滤掉未激活的 包括子物体的组件的子物体要为无</summary>
        public static T[] GetComponentsInFirstChildren<T>(this Component com, bool includeInactive) where T : Component
        {
            // ToArray runs the lazy iterator at once, so the array reflects the children at call
            // time.
            return GetComponentsInFirstChildrenIEnum<T>(com, includeInactive).ToArray();
        }

        /// <summary>得到子物体的IEnumberable</summary>
        private static IEnumerable<T> GetComponentsInFirstChildrenIEnum<T>(this Component com, bool includeInactive) where T : Component
        {
            // Deferred iterator: nothing is read until the caller enumerates, and children are
            // taken in sibling order.
            foreach (Transform item in com.transform)
            {
                T temp = item.GetComponent<T>();
                if (temp != null)
                {
                    if (item.gameObject.activeSelf || (!item.gameObject.activeSelf && includeInactive))
                    {
                        yield return temp;
                    }
                }
            }
        }
        /// <summary>得到所有子物体</summary>
        public static List<Transform> GetFirstChildren<T>(this T com) where T : Component
        {
            List<Transform> ls = new List<Transform>();
            // Copies the direct children into a new list, so later reparenting or destroying does
            // not change it.
            foreach (Transform item in com.transform)
                ls.Add(item);
            return ls;
        }

        /// <summary>销毁这个组件和相关联的对象(如果安全，可以优先使用不带GameObject的销毁方法。)</summary>
        public static void DestroyGameObjectGracefully<T>(this T component) where T : Component
        {
            // A missing or destroyed component returns silently, with no warning, unlike the other
            // Gracefully methods.
            if (component == null)
                return;
            // Destroys the whole GameObject, with all its components and children, at the end of
            // the frame rather than immediately.
            UnityEngine.Object.Destroy(component.gameObject);
        }

        /// <summary>在延时时间之后销毁这个组件和相关联的对象(如果安全，可以优先使用不带GameObject的销毁方法。)</summary>
        /// <param name="delay">延时</param>
        public static void DestroyGameObjectAfterDelayGracefully<T>(this T component, float delay) where T : Component
        {
            if (component == null)
                return;
            // Object.Destroy with a delay in seconds; the object stays fully usable until then.
            UnityEngine.Object.Destroy(component.gameObject, delay);
        }

        public static Component AddComponent(this Component com, Type componentType)
        {
            // Adds to the GameObject, so the new component sits beside this one.
            return com.gameObject.AddComponent(componentType);
        }
        public static T AddComponent<T>(this Component com) where T : Component
        {
            return com.gameObject.AddComponent<T>();
        }
        public static T GetComponent<T>(this Component com) where T : Component
        {
            // All components on a GameObject share it, so asking through gameObject gives the same
            // answer as asking the component.
            return com.gameObject.GetComponent<T>();
        }

        public static Component GetComponent(this Component com, Type componentType)
        {
            return com.gameObject.GetComponent(componentType);
        }
    }
}
