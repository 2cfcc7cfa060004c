/*
 * Resolves a single shared instance of a concrete class, filling a caller-owned reference only
 * while it is still null, then returning it. Both overloads follow the same path: one is typed as
 * object and the other is generic. For MonoBehaviour-derived types the scene is searched: two or
 * more matches throw, one match is reused, and no match leads to a new GameObject named after the
 * type that carries the component. Any other class is built by reflection from its own assembly.
 * Interfaces, value types and abstract classes throw even when the reference is already set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GarreBex.Common.Singleton.Internal
{
    internal class Singleton_
    {
        #region Internal

        /// <summary>
        /// The reference is read and written through ref, so the caller's own field becomes the
        /// cache, and once it holds a value every later call returns it without searching.
        /// </summary>
        internal static object GetInstance(Type type, ref object script)
        {
            if (type.IsClass && !type.IsAbstract)
            {
                if (script == null)
                {
                    if (type.IsSubclassOf(typeof(MonoBehaviour)))  //Mono派生类
                    {
                        List<object> tempList = new List<object>();
                        // FindObjectsOfType returns only active objects, so an instance on an
                        // inactive GameObject is not counted and a new one is created beside it.
                        foreach (UnityEngine.Object o in GameObject.FindObjectsOfType(type))
                        {
                            tempList.Add(o);
                        }
                        if (tempList.Count > 1)
                        {
                            throw new System.ArgumentException(type + " have more than one Instance!");
                        }

                        if (tempList.Count == 1)
                        {
                            script = tempList[0];
                        }
                        else
                        {
                            // The GameObject gets the short type name, so a class AudioHub yields
                            // a GameObject called "AudioHub".
                            GameObject go = new GameObject(type.Name);
                            script = go.AddComponent(type);
                        }
                    }
                    else
                    {
                        // Assembly.CreateInstance looks the type up by its full name and needs a
                        // public parameterless constructor to build it.
                        script = type.Assembly.CreateInstance(type.FullName);
                    }
                }
            }
            else
            {
                throw new System.ArgumentException(type + " is not a class or is a abstract class!");
            }

            return script;
        }

        /// <summary>
        /// Same resolution as the object overload, with the result cast to T; typeof(T) decides
        /// what is searched for and created, so T must be the concrete class itself.
        /// </summary>
        internal static T GetInstance<T>(ref T script)
        {
            Type type = typeof(T);
            if (type.IsClass && !type.IsAbstract)
            {
                if (script == null)
                {
                    if (type.IsSubclassOf(typeof(MonoBehaviour)))  //Mono派生类
                    {
                        List<object> tempList = new List<object>();
                        foreach (UnityEngine.Object o in GameObject.FindObjectsOfType(type))
                        {
                            tempList.Add(o);
                        }
                        if (tempList.Count > 1)
                        {
                            throw new System.ArgumentException(type + " have more than one Instance!");
                        }

                        if (tempList.Count == 1)
                        {
                            script = (T)tempList[0];
                        }
                        else
                        {
                            GameObject go = new GameObject(type.Name);
                            // The double cast through object is needed because a Component cannot
                            // be converted to an unconstrained T directly.
                            script = (T)(object)go.AddComponent(type);
                        }
                    }
                    else
                    {
                        script = (T)type.Assembly.CreateInstance(type.FullName);
                    }
                }
            }
            else
            {
                throw new System.ArgumentException(type + " is not a class or is a abstract class!");
            }

            return script;
        }

        #endregion
    }
}
