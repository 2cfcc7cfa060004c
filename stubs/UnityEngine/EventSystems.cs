// Stand-in for UnityEngine.EventSystems: the EventSystem with a standalone mouse input module's pointer dispatch
// (enter, exit, down, up, click, begin drag, drag, end drag, drop) to the topmost UI raycast target, and selection.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
        internal EventSystem eventSystem;
        public bool used { get; private set; }
        public void Use() => used = true;
        public void Reset() => used = false;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float distance;
        public int depth;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector2 screenPosition;
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public InputButton button { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject rawPointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }
        public bool useDragThreshold { get; set; } = true;
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public List<GameObject> hovered { get; } = new List<GameObject>();
        public Camera pressEventCamera => pointerPressRaycast.module?.eventCamera;
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        public virtual Camera eventCamera => null;
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    public static class ExecuteEvents
    {
        /// <summary>Calls the handler on every component of the object that implements it; true when one did.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, Action<T, BaseEventData> functor) where T : IEventSystemHandler
        {
            if (target == null || !target.activeInHierarchy) return false;
            bool any = false;
            foreach (var c in target.GetComponents<Component>().OfType<T>().ToArray())
            {
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                any = true;
                try { functor(c, eventData); }
                catch (Exception e) { EngineHost.LogException(e); }
            }
            return any;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (t.GetComponents<Component>().OfType<T>().Any(c => !(c is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, Action<T, BaseEventData> functor) where T : IEventSystemHandler
        {
            var handler = GetEventHandler<T>(root);
            if (handler != null) Execute(handler, eventData, functor);
            return handler;
        }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();
        private readonly Dictionary<int, PointerEventData> pointers = new Dictionary<int, PointerEventData>();
        private GameObject m_Selected;

        public static EventSystem current { get; set; }

        public int pixelDragThreshold { get; set; } = 10;

        internal static void ResetAll() { systems.Clear(); current = null; }

        protected override void OnEnable() { systems.Add(this); if (current == null) current = this; }

        protected override void OnDisable()
        {
            systems.Remove(this);
            if (current == this) current = systems.FirstOrDefault();
        }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer = null)
        {
            if (m_Selected == selected) return;
            var data = pointer ?? new BaseEventData(this);
            var old = m_Selected;
            m_Selected = selected;
            ExecuteEvents.Execute<IDeselectHandler>(old, data, (h, d) => h.OnDeselect(d));
            ExecuteEvents.Execute<ISelectHandler>(selected, data, (h, d) => h.OnSelect(d));
        }

        /// <summary>Every UI raycast target under the pointer, topmost first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var r in FindObjectsOfType<BaseRaycaster>().Where(r => r.isActiveAndEnabled))
                r.Raycast(eventData, raycastResults);
            // Order here is by sortingOrder then depth alone. Unity's comparer also weighs camera
            // depth, sorting layer and distance, so ties and mixed raycasters can order
            // differently.
            var sorted = raycastResults.OrderByDescending(r => r.sortingOrder).ThenByDescending(r => r.depth).ToList();
            raycastResults.Clear();
            raycastResults.AddRange(sorted);
        }

        private RaycastResult TopHit(Vector2 position)
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = position }, results);
            return results.FirstOrDefault();
        }

        /// <summary>Whether the mouse is over a UI raycast target.</summary>
        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);

        /// <summary>
        /// pointerId is ignored and the mouse position is raycast afresh. Unity instead checks
        /// whether that pointer's last event had a target.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) => TopHit(Input.mousePosition).gameObject != null;

        internal static void ProcessCurrent()
        {
            if (current != null && current.isActiveAndEnabled) current.Process();
        }

        private void Process()
        {
            Vector2 position = Input.mousePosition;
            var hit = TopHit(position);
            for (int button = 0; button < 3; button++)
            {
                if (!pointers.TryGetValue(button, out var data))
                    pointers[button] = data = new PointerEventData(this) { button = (PointerEventData.InputButton)button, position = position };
                data.Reset();
                data.delta = position - data.position;
                data.position = position;
                data.pointerCurrentRaycast = hit;
                if (button == 0) HandleEnterExit(data, hit.gameObject);
                ProcessPress(data, hit, Input.GetMouseButtonDown(button), Input.GetMouseButtonUp(button));
                ProcessDrag(data, Input.GetMouseButton(button));
            }
        }

        private void HandleEnterExit(PointerEventData data, GameObject target)
        {
            if (data.pointerEnter == target && target != null) return;
            var keep = new HashSet<GameObject>();
            for (var t = target != null ? target.transform : null; t != null; t = t.parent) keep.Add(t.gameObject);
            foreach (var go in data.hovered.ToArray())
                if (!keep.Contains(go) || !go)
                {
                    data.hovered.Remove(go);
                    ExecuteEvents.Execute<IPointerExitHandler>(go, data, (h, d) => h.OnPointerExit((PointerEventData)d));
                }
            data.pointerEnter = target;
            var entering = keep.Where(go => !data.hovered.Contains(go)).Reverse().ToList();
            foreach (var go in entering)
            {
                data.hovered.Add(go);
                ExecuteEvents.Execute<IPointerEnterHandler>(go, data, (h, d) => h.OnPointerEnter((PointerEventData)d));
            }
        }

        private void ProcessPress(PointerEventData data, RaycastResult hit, bool pressed, bool released)
        {
            var target = hit.gameObject;
            if (pressed)
            {
                data.eligibleForClick = true;
                data.delta = Vector2.zero;
                data.dragging = false;
                data.pressPosition = data.position;
                data.pointerPressRaycast = hit;
                var press = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, data, (h, d) => h.OnPointerDown((PointerEventData)d));
                if (press == null) press = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
                if (data.button == PointerEventData.InputButton.Left)
                {
                    // For a press on any button, Unity's input module clears the selection when
                    // the target's select handler differs, and leaves selecting to the handler.
                    // This stub selects that handler itself, only for the left button, after
                    // pointer down.
                    var select = ExecuteEvents.GetEventHandler<ISelectHandler>(target);
                    if (select != m_Selected) SetSelectedGameObject(select, data);
                }
                if (press == data.pointerPress && Time.unscaledTime - data.clickTime < 0.3f) data.clickCount++; else data.clickCount = 1;
                data.clickTime = Time.unscaledTime;
                data.pointerPress = press;
                data.rawPointerPress = target;
                data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(target);
                if (data.pointerDrag != null)
                    ExecuteEvents.Execute<IInitializePotentialDragHandler>(data.pointerDrag, data, (h, d) => h.OnInitializePotentialDrag((PointerEventData)d));
            }
            if (released)
            {
                ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp((PointerEventData)d));
                var clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
                if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                    ExecuteEvents.Execute<IPointerClickHandler>(data.pointerPress, data, (h, d) => h.OnPointerClick((PointerEventData)d));
                else if (data.pointerDrag != null && data.dragging)
                    ExecuteEvents.ExecuteHierarchy<IDropHandler>(target, data, (h, d) => h.OnDrop((PointerEventData)d));
                data.eligibleForClick = false;
                data.pointerPress = null;
                data.rawPointerPress = null;
                if (data.pointerDrag != null && data.dragging)
                    ExecuteEvents.Execute<IEndDragHandler>(data.pointerDrag, data, (h, d) => h.OnEndDrag((PointerEventData)d));
                data.dragging = false;
                data.pointerDrag = null;
            }
        }

        private void ProcessDrag(PointerEventData data, bool held)
        {
            if (!held || data.pointerDrag == null) return;
            if (!data.dragging && (!data.useDragThreshold || (data.pressPosition - data.position).sqrMagnitude >= pixelDragThreshold * pixelDragThreshold))
            {
                ExecuteEvents.Execute<IBeginDragHandler>(data.pointerDrag, data, (h, d) => h.OnBeginDrag((PointerEventData)d));
                data.dragging = true;
            }
            if (data.dragging && data.delta.sqrMagnitude > 0)
            {
                if (data.pointerPress != data.pointerDrag)
                {
                    ExecuteEvents.Execute<IPointerUpHandler>(data.pointerPress, data, (h, d) => h.OnPointerUp((PointerEventData)d));
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                    data.rawPointerPress = null;
                }
                ExecuteEvents.Execute<IDragHandler>(data.pointerDrag, data, (h, d) => h.OnDrag((PointerEventData)d));
            }
        }
    }

    /// <summary>Finds the colliders under the pointer through its camera, nearest first, below every overlay canvas.</summary>
    [RequireComponent(typeof(Camera))]
    public class PhysicsRaycaster : BaseRaycaster
    {
        public override Camera eventCamera => GetComponent<Camera>();

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var cam = eventCamera;
            if (cam == null || !cam.isActiveAndEnabled) return;
            var hits = Physics.RaycastAll(cam.ScreenPointToRay(eventData.position), float.PositiveInfinity, cam.cullingMask).OrderBy(h => h.distance).ToArray();
            for (int i = 0; i < hits.Length; i++)
                resultAppendList.Add(new RaycastResult { gameObject = hits[i].collider.gameObject, module = this, distance = hits[i].distance, depth = -i, sortingOrder = int.MinValue, worldPosition = hits[i].point, screenPosition = eventData.position });
        }
    }

    /// <summary>The module the engine needs beside an EventSystem; the pointer work is done by EventSystem here.</summary>
    public class StandaloneInputModule : UIBehaviour { }
}
