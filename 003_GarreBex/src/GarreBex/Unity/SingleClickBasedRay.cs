/*
 * Turns mouse or touch clicks on a specific GameObject into callbacks by raycasting from a camera.
 * A caller gets a ClickListenerUnit from CreateEvent, configures it through the chained Add and
 * Skip methods, and registers it with AddListener, which puts it into the list of a shared
 * SingleClickBasedRay component. Update advances every registered unit through a Down, Up, Execute
 * cycle, so a click fires only when both the press and the release hit the listener's collider.
 * Finished or orphaned units are pruned each frame, and the component removes itself, or its whole
 * GameObject, once no units remain.
 */
using System;
using System.Collections.Generic;
using GarreBex.CSharp;
using UnityEngine;

namespace GarreBex.Unity
{
    /// <summary>
    ///     <para>用于检测鼠标点击是否有命中碰撞体</para>
    /// </summary>
    public sealed class SingleClickBasedRay : MonoBehaviour
    {
        /// <summary>
        /// Filled only by ClickListenerUnit.AddListener and emptied by RemoveListener and by the
        /// pruning in Update.
        /// </summary>
        private readonly List<ClickListenerUnit> eventList = new List<ClickListenerUnit>();

        /// <summary>
        /// When set, every unit's raycast passes the collider it hit, or null on a miss, to
        /// Debuger.Log.
        /// </summary>
        public static bool debug;

        /// <summary>
        /// Only builds the unit. It is not in eventList until AddListener is called on it, and if
        /// the list is still empty at the next Update the component removes itself again.
        /// </summary>
        public static ClickListenerUnit CreateEvent(Camera eventCamera, GameObject listener)
        {
            return Unity3DUtility.GetOrAddComponent<SingleClickBasedRay>().CreateEventImpl(eventCamera, listener);
        }

        /// <summary>
        /// listener0 is kept apart from the params array so that callers must name at least one
        /// object. When the component lookup returns null, nothing is done.
        /// </summary>
        public static void RemoveListener(GameObject listener0, params GameObject[] listeners)
        {
            var scriptInstance = Unity3DUtility.GetComponent<SingleClickBasedRay>();
            if (scriptInstance != null)
                scriptInstance.RemoveListenerImpl(listener0, listeners);
        }

        public static void RemoveListener(IEnumerable<GameObject> listeners)
        {
            var scriptInstance = Unity3DUtility.GetComponent<SingleClickBasedRay>();
            if (scriptInstance != null)
                scriptInstance.RemoveListenerImpl(listeners);
        }

        /// <summary>
        /// Also counts units that have already fired but are not yet pruned by Update. Returns 0
        /// when no component is found.
        /// </summary>
        public static int GetEventCount(GameObject go)
        {
            var scriptInstance = Unity3DUtility.GetComponent<SingleClickBasedRay>();
            if (scriptInstance != null)
                return scriptInstance.eventList.WhereCount(x => x.listener == go);
            return 0;
        }

        private ClickListenerUnit CreateEventImpl(Camera eventCamera, GameObject listener)
        {
            return new ClickListenerUnit(eventCamera, listener);
        }

        private void RemoveListenerImpl(GameObject listener0, params GameObject[] listeners)
        {
            RemoveListener(listener0);
            listeners.ForEach(RemoveListener);
        }

        private void RemoveListenerImpl(IEnumerable<GameObject> listeners)
        {
            listeners.ForEach(RemoveListener);
        }

        /// <summary>
        /// Drops every unit for go, not just the first, so a listener registered twice is fully
        /// removed.
        /// </summary>
        private void RemoveListener(GameObject go)
        {
            eventList.RemoveAll(x => x.listener == go);
        }

        private void Update()
        {
            // Units are only advanced here. Removal happens after the loop rather than inside it,
            // so the indices walked here stay stable.
            for (var i = 0; i < eventList.Count; i++)
            {
                var unit = eventList[i];
                // A GameObject destroyed in Unity compares equal to null, so its unit is skipped
                // here and pruned below.
                if (unit.listener != null && !unit.isUsed)
                {
                    unit.Update();
                }
            }

            // Removes units whose one-shot callback has fired (isUsed) and units whose listener is
            // gone.
            eventList.RemoveAll(x => x.listener == null || x.isUsed);

            if (eventList.Count == 0)
            {
                // When IsOnlyAttach reports true, the whole host GameObject is destroyed and the
                // method returns at once. Otherwise only this component is removed.
                if (gameObject.IsOnlyAttach<SingleClickBasedRay>())
                {
                    DestroyImmediate(gameObject);
                    return;
                }
                DestroyImmediate(this);
            }
        }

        #region Nested

        [Serializable]
        public class ClickListenerUnit
        {
            /// <summary>
            /// Set to Camera.main when null is passed. While it is null, Update skips the unit.
            /// </summary>
            private Camera eventCamera;
            /// <summary>
            /// Compared with hitInfo.collider.gameObject, so a hit on a collider that belongs to
            /// another object, such as a child, does not count.
            /// </summary>
            public GameObject listener;
            /// <summary>
            /// When true, clicks are processed even while the pointer is over UGUI.
            /// </summary>
            private bool skipUICheck;

            #region 回调种类
            /// <summary>
            /// Each AddCallback overload replaces its slot rather than adding to it. All three
            /// slots may be set, and they fire in the order void, string, GameObject.
            /// </summary>
            private Action onClick_Void;
            private Action<string> onClick_String;
            private Action<GameObject> onClick_GameObject;

            #endregion

            #region 触发方式
            /// <summary>
            /// Once marks the unit used after its first click, which makes the owner's Update prune
            /// it.
            /// </summary>
            private EventTriggerFrequency triggerFrequency = EventTriggerFrequency.Once;
            private MouseClickType clickType = MouseClickType.LeftClick;

            #endregion

            #region 射线检测

            /// <summary>
            /// Reused between steps. It is cleared after the press and then refilled by the release
            /// raycast, whose collider feeds the callbacks.
            /// </summary>
            private RaycastHit hitInfo;

            /// <summary>
            /// Starts in Down, waiting for a press. None is never assigned in this class.
            /// </summary>
            private EventState eventState = EventState.Down;
            #endregion

            public bool isUsed;

            internal ClickListenerUnit(Camera eventCamera, GameObject listener)
            {
                this.listener = listener;
                this.eventCamera = eventCamera != null ? eventCamera : Camera.main;
            }

            public ClickListenerUnit AddCallback(Action onClick_Void)
            {
                this.onClick_Void = onClick_Void;
                return this;
            }

            public ClickListenerUnit AddCallback(Action<string> onClick_String)
            {
                this.onClick_String = onClick_String;
                return this;
            }

            public ClickListenerUnit AddCallback(Action<GameObject> onClick_GameObject)
            {
                this.onClick_GameObject = onClick_GameObject;
                return this;
            }

            public ClickListenerUnit AddTriggerFrequency(EventTriggerFrequency triggerFrequency)
            {
                this.triggerFrequency = triggerFrequency;
                return this;
            }

            public ClickListenerUnit AddTriggerType(MouseClickType clickType)
            {
                this.clickType = clickType;
                return this;
            }

            public ClickListenerUnit SkipUICheck()
            {
                skipUICheck = true;
                return this;
            }

            /// <summary>
            /// The same object is stored, so settings changed after this call still apply. Calling
            /// it twice registers the unit twice.
            /// </summary>
            public void AddListener()
            {
                Unity3DUtility.GetOrAddComponent<SingleClickBasedRay>().eventList.Add(this);
            }

            private enum EventState
            {
                None = 0,
                Down = 1,
                Up = 2,
                Execute = 3
            }

            
            /// <summary>
            /// Example with left click: in frame 1 a press lands on the listener, so the state goes
            /// from Down to Up. In frame N the release lands on it, so Up becomes Execute. In frame
            /// N+1 the callbacks fire whatever the input is, and the state returns to Down.
            /// Callbacks therefore run one frame after the release.
            /// </summary>
            internal void Update()
            {
                // While the pointer is over UGUI the unit stays frozen in its current state.
                if (UGUIUtility.IsPointerOverUGUI() && !skipUICheck)
                    return;

                if (eventCamera == null)
                    return;

                switch (eventState)
                {
                    case EventState.Down:
                        OnPreInput();
                        break;
                    case EventState.Up:
                        OnPostInput();
                        break;
                    case EventState.Execute:
                        ClickEventHandler();
                        eventState = EventState.Down;
                        break;
                    default:
                        break;
                }
            }

            private bool RayCheck()
            {
                Vector3 mousePos;
                // On iOS and Android the first touch's position is used instead of the mouse.
                var currentPlatform = Application.platform;
                if (currentPlatform == RuntimePlatform.IPhonePlayer || currentPlatform == RuntimePlatform.Android)
                    mousePos = Input.GetTouch(0).position;
                else
                    mousePos = Input.mousePosition;

                var ray = eventCamera.ScreenPointToRay(mousePos);
                // The ray is unbounded and filtered by the camera's culling mask, so only layers
                // the camera renders can be hit.
                Physics.Raycast(ray, out hitInfo, float.PositiveInfinity, eventCamera.cullingMask);

                if (debug)
                    Debuger.Log(hitInfo.collider);
                return hitInfo.collider != null;
            }

            private void OnPreInput()
            {
                // A press that misses the listener leaves the state in Down.
                if (ClickDown && RayCheck())
                    if (hitInfo.collider.gameObject == listener)
                    {
                        // Clears the press result; the release raycast refills hitInfo before the
                        // callbacks read it.
                        hitInfo = new RaycastHit();
                        eventState = EventState.Up;
                    }
            }

            private void OnPostInput()
            {
                // The unit stays in Up until the chosen button is released. A release that lands
                // off the listener cancels back to Down.
                if (ClickUp)
                {
                    if (RayCheck())
                        if (hitInfo.collider.gameObject == listener)
                            eventState = EventState.Execute;
                        else
                            eventState = EventState.Down;
                    else
                        eventState = EventState.Down;
                }
            }

            /// <summary>
            /// Only the button that matches clickType counts. For example, with RightClick a left
            /// press gives false.
            /// </summary>
            private bool ClickDown
            {
                get
                {
                    // && binds tighter than ||, so each button index is paired with its own click
                    // type.
                    return Input.GetMouseButtonDown(0) 
                        && clickType == MouseClickType.LeftClick
                        ||
                        Input.GetMouseButtonDown(1) 
                        && clickType == MouseClickType.RightClick
                        ||
                        Input.GetMouseButtonDown(2) 
                        && clickType == MouseClickType.MiddlerClick;
                }
            }

            private bool ClickUp
            {
                get
                {
                    return Input.GetMouseButtonUp(0) 
                        && clickType == MouseClickType.LeftClick
                        ||
                        Input.GetMouseButtonUp(1) 
                        && clickType == MouseClickType.RightClick
                        ||
                        Input.GetMouseButtonUp(2) 
                        && clickType == MouseClickType.MiddlerClick;
                }
            }

            #region 内部方法

            /// <summary>
            /// hitInfo here comes from the release raycast, so the string callback receives that
            /// collider's name.
            /// </summary>
            private void ClickEventHandler()
            {
                onClick_Void.InvokeGracefully();
                onClick_String.InvokeGracefully(hitInfo.collider.name);
                onClick_GameObject.InvokeGracefully(hitInfo.collider.gameObject);

                // Any other frequency leaves isUsed false, so the unit returns to Down and keeps
                // listening.
                if (triggerFrequency == EventTriggerFrequency.Once)
                    isUsed = true;
            }
            #endregion
        }

        #endregion
    }
}
