/*
 * Caches common Unity Type objects for reuse and resolves UnityEngine types by their short name.
 */
using System;
using UnityEngine;

namespace GarreBex.Unity
{
    public static class TypeHelper
    {
        public static readonly Type GameObjectType = typeof(GameObject);
        public static readonly Type TransformType = typeof(Transform);
        public static readonly Type ComponentType = typeof(Component);
        public static readonly Type MonoBehaviourType = typeof(MonoBehaviour);
        public static readonly Type UIBehaviourType = typeof(UnityEngine.EventSystems.UIBehaviour);

        public static Type GetUnityEngineType(string type)
        {
            // "Camera" becomes an assembly-qualified name for UnityEngine.Camera in the
            // UnityEngine assembly; Type.GetType returns null rather than throwing when that name
            // cannot be resolved.
            return Type.GetType("UnityEngine." + type + ", UnityEngine, Version = 0.0.0.0, Culture = neutral, PublicKeyToken = null");
        }
    }
}
