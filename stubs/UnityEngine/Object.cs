// Stand-in for UnityEngine.Object: instance ids, destroyed-equals-null, Destroy, Instantiate and object search.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class Object
    {
        private static int nextInstanceId;
        private readonly int m_InstanceID = ++nextInstanceId;
        private string m_Name = "";
        internal bool m_Destroyed;

        public HideFlags hideFlags { get; set; }

        public virtual string name
        {
            get => m_Name;
            set => m_Name = value ?? "";
        }

        public int GetInstanceID() => m_InstanceID;

        internal bool IsAlive => !m_Destroyed;

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode() => m_InstanceID;

        public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineHost.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            EngineHost.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_DontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, Tuple.Create(position, rotation));

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, Tuple.Create(position, rotation));

        public static Object Instantiate(Object original) => Clone(original, null, false, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, Tuple.Create(position, rotation));

        private static Object Clone(Object original, Transform parent, bool worldPositionStays, Tuple<Vector3, Quaternion> pose)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
                return Serializer.CloneAsset(original);
            var map = new Dictionary<Object, Object>();
            GameObject copy = Serializer.CloneHierarchy(sourceGo, map);
            copy.name = sourceGo.name + "(Clone)";
            if (pose != null)
            {
                copy.transform.SetParent(parent, true);
                copy.transform.position = pose.Item1;
                copy.transform.rotation = pose.Item2;
            }
            else if (parent != null)
            {
                if (worldPositionStays)
                {
                    copy.transform.position = sourceGo.transform.position;
                    copy.transform.rotation = sourceGo.transform.rotation;
                }
                copy.transform.SetParent(parent, worldPositionStays);
            }
            EngineHost.Awaken(copy);
            return map[original];
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => EngineHost.FindObjects(type, false).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => EngineHost.FindObjects(typeof(T), false).Cast<T>().ToArray();

        /// <summary>The array is created with the element type asked for, so it may be cast to that array type.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = EngineHost.FindObjects(type, false).ToList();
            var array = (Object[])Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) array[i] = found[i];
            return array;
        }
    }
}
