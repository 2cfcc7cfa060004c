/*
 * Filters components, either on one GameObject or across all loaded active objects, keeping those
 * whose runtime type implements interface T or dropping those whose exact type is listed. The
 * single-result overloads take the first element of the same filtered array, or null when it is
 * empty, and every interface search ends in the array overload.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
namespace GarreBex.Unity
{
    public static class ComponentHelper
    {
        public static Component FindComponentWithInterface<T>(GameObject go)
        {
            Component[] mc = FindComponentWithInterfaces<T>(go.GetComponents<Component>());
            if (mc.Length != 0)
            {
                return mc[0];
            }
            else
            {
                return null;
            }
        }
        public static Component FindComponentWithInterface<T>()
        {
            // FindObjectsOfType skips inactive objects, so components on disabled GameObjects are
            // never returned here.
            Component[] mc = FindComponentWithInterfaces<T>(Component.FindObjectsOfType<Component>());
            if (mc.Length != 0)
            {
                return mc[0];
            }
            else
            {
                return null;
            }
        }
        public static Component[] FindComponentWithInterfaces<T>(GameObject go)
        {
            return FindComponentWithInterfaces<T>(go.GetComponents<Component>());
        }
        public static Component[] FindComponentWithInterfaces<T>()
        {
            return FindComponentWithInterfaces<T>(Component.FindObjectsOfType<Component>());
        }
        /// <summary>
        /// Exclusion compares exact runtime types, so a subclass of a listed type is kept:
        /// excluding typeof(Transform) still keeps a RectTransform.
        /// </summary>
        public static Component[] FindComponents(GameObject go, params Type[] except)
        {
            Component[] all = go.GetComponents<Component>();
            List<Component> remainComList = new List<Component>();
            all.ForEach(delegate (Component component)
            {
                if (!except.Contains(component.GetType()))
                {
                    remainComList.Add(component);
                }
            });
            return remainComList.ToArray();
        }
        public static Component[] FindComponents(params Type[] except)
        {
            Component[] all = MonoBehaviour.FindObjectsOfType<Component>();
            List<Component> remainComList = new List<Component>();
            all.ForEach(delegate (Component component)
            {
                if (!except.Contains(component.GetType()))
                {
                    remainComList.Add(component);
                }
            });
            return remainComList.ToArray();
        }
        /// <summary>
        /// GetInterfaces lists every interface the type implements, inherited ones included, and
        /// each is compared with typeof(T) by exact identity.
        /// </summary>
        public static Component[] FindComponentWithInterfaces<T>(Component[] all)
        {
            return all.FindAll(delegate (Component component)
            {
                return
                    component.GetType().GetInterfaces().Exists(delegate (Type _interface)
                    {
                        return _interface == typeof(T);
                    });
            }).ToArray();
        }
    }
}
