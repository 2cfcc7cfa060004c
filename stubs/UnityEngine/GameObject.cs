// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour: components, activation, messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Game objects and components that a host registers, and that the host drives through awake,
    /// activation, coroutines and Invoke. Unlike Unity, tags and layers are not checked against the
    /// project's settings. Members such as InvokeRepeating and StopCoroutine(string) are absent
    /// here.
    /// </summary>
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroy;
        private string m_Tag = "Untagged";

        /// <summary>
        /// Any int is stored here, while Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_IsAsset = EngineHost.BuildingAsset;
            m_Transform = new Transform();
            Attach(m_Transform);
            EngineHost.Register(this);
            EngineHost.Register(m_Transform);
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform => m_Transform;

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is stored here, including one that is not defined as a tag, unlike Unity,
        /// which throws for a tag that is not defined.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }

        public bool CompareTag(string tag) => m_Tag == tag;

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.parent)
                    if (!t.gameObject.m_ActiveSelf) return false;
                return !m_Destroyed;
            }
        }

        public Scene scene => m_DontDestroy || transform.root.gameObject.m_DontDestroy ? new Scene(-1, "DontDestroyOnLoad") : SceneManager.GetActiveScene();

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            var before = EngineHost.ActiveStates(this);
            m_ActiveSelf = value;
            EngineHost.ActivationChanged(this, before);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            if (componentType == typeof(RectTransform))
                return m_Transform as RectTransform ?? EngineHost.SwapToRectTransform(this);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            EngineHost.Register(c);
            if (!EngineHost.DeferAwake(this)) EngineHost.AwakeComponent(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(m_Transform, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.m_Components.OfType<T>());
            foreach (var child in t.m_Children.ToArray()) Collect(child, includeInactive, list);
        }

        public T GetComponentInParent<T>() => GetComponentsInParent<T>(false).FirstOrDefault();

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = m_Transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.m_Components.OfType<T>());
            return list.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var mb in m_Components.OfType<MonoBehaviour>().ToArray())
                received |= EngineHost.CallByName(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var mb in GetComponentsInChildren<MonoBehaviour>(false))
                received |= EngineHost.CallByName(mb, methodName, parameter);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        /// <summary>Active objects only; a path with '/' is followed from a root object.</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (var root in EngineHost.SceneRoots())
                    if (root.name == parts[0])
                    {
                        var t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return EngineHost.FindObjects(typeof(GameObject), false).Cast<GameObject>().FirstOrDefault(g => g.name == name);
        }

    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;

        public Transform transform => m_GameObject?.m_Transform;

        public override string name { get => m_GameObject != null ? m_GameObject.name : base.name; set { if (m_GameObject != null) m_GameObject.name = value; } }

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObject.GetComponentsInParent<T>(includeInactive);

        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);

        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);

        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObject.SendMessage(methodName, value, options);

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(methodName, parameter, options);
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        internal bool m_Awoken, m_Started, m_OnEnableCalled;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                EngineHost.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineHost.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var m = EngineHost.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        /// <summary>
        /// Only the IEnumerator and Coroutine forms exist here, so a coroutine started by method
        /// name can't be stopped by that name as it can in Unity.
        /// </summary>
        public void StopCoroutine(IEnumerator routine) => EngineHost.StopCoroutines(this, c => c.Root == routine);

        public void StopCoroutine(Coroutine routine) => EngineHost.StopCoroutines(this, c => c == routine);

        public void StopAllCoroutines() => EngineHost.StopCoroutines(this, c => true);

        /// <summary>
        /// Only the one-shot form exists here; Unity also has InvokeRepeating.
        /// </summary>
        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time);

        public void CancelInvoke() => EngineHost.CancelInvoke(this, null);

        public void CancelInvoke(string methodName) => EngineHost.CancelInvoke(this, methodName);

        public bool IsInvoking(string methodName) => EngineHost.IsInvoking(this, methodName);

    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
}
