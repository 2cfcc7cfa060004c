/*
 * Raises click callbacks on scene objects. A listener fires when its mouse button is pressed and
 * released while a raycast from its camera hits that exact object and the pointer is not over
 * UGUI. Units live in a static dictionary keyed by the listened object's instance ID, shared by
 * every instance of this component. CreateEvent makes the list, the Add* calls configure the
 * returned unit, and AddListener must come last to enter it. The component's Update runs the units
 * each frame, purges lists marked null, and once the dictionary is empty destroys its own
 * GameObject if nothing else lives on it.
 */
namespace GarreBex.Unity
{
    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using System.Collections.Generic;

    public sealed class MultiSingleClickBasedRay : MonoBehaviour
    {

        public class ClickListenerUnit
        {
            private enum EventState { None, Down, Up, Execute }

            public GameObject            listener;
            public Camera                eventCamera;
            public MouseClickType        clickType = MouseClickType.Left;
                                         
            public System.Action         onClick_Void;
            public System.Action<string> onClick_String;
            public System.Action<GameObject> onClick_GameObject;

            /// <summary>
            /// A unit starts waiting for a press. Down waits for the press, Up waits for the
            /// release, and Execute runs the callbacks on the next update.
            /// </summary>
            private EventState           eventState= EventState.Down;


            public ClickListenerUnit(GameObject listener, Camera eventCamera)
            {
                this.listener   = listener;
                this.eventCamera= eventCamera;
            }

            public ClickListenerUnit AddCallback(System.Action onClick_Void)
            {
                this.onClick_Void = onClick_Void;
                return this;
            }
            public ClickListenerUnit AddCallback(System.Action<string> onClick_String)
            {
                this.onClick_String = onClick_String;
                return this;
            }
            public ClickListenerUnit AddCallback(System.Action<GameObject> onClick_GameObject)
            {
                this.onClick_GameObject = onClick_GameObject;
                return this;
            }

            public EventTriggerFrequency triggerFrequency;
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
            
            public void AddListener()
            {
                // This throws KeyNotFoundException unless CreateEvent ran for this listener first
                // and its entry was not removed since.
                eventDict[listener.GetInstanceID()].Add(this);
            }
            /// <summary>
            /// Without an event camera the unit stays idle. Callbacks fire one update after the
            /// release is seen, using the hit stored at that release.
            /// </summary>
            public void Update()
            {
                if (eventCamera == null)
                    return;

                switch(eventState)
                {
                    case EventState.Down:   OnPreInput();   break;
                    case EventState.Up:     OnPostInput();  break;
                    case EventState.Execute:
                        ClickEventHandler();
                        eventState= EventState.Down;
                        break;
                }
            }

            private RaycastHit hitInfo;
            bool RayCheck()
            {
                // The outcome is read from the collider rather than the return value; the ray uses
                // the default layer mask and no distance limit.
                Physics.Raycast(eventCamera.ScreenPointToRay(Input.mousePosition), out hitInfo, float.PositiveInfinity);

                return hitInfo.collider != null;
            }
            void OnPreInput()
            {
                // The collider's own GameObject must be the listener, so a hit on a child's
                // collider does not count.
                if (ClickDown &&
                    UGUIUtility.IsPointerOverUGUI() == false &&
                    RayCheck() &&
                    hitInfo.collider.gameObject == listener)
                {
                    // The press hit is cleared; only the hit from the release reaches the
                    // callbacks.
                    hitInfo = new RaycastHit();

                    eventState= EventState.Up;
                }
            }
            void OnPostInput()
            {
                // The unit may wait in Up for any number of frames; a release off the object or
                // over UGUI sends it back to Down without firing.
                if (ClickUp)
                {
                    if (UGUIUtility.IsPointerOverUGUI() == false &&
                        RayCheck() &&
                        hitInfo.collider.gameObject == listener)
                    {
                        eventState= EventState.Execute;
                    }
                    else
                    {
                        eventState = EventState.Down;
                    }
                }
            }

            /// <summary>
            /// Buttons 0, 1 and 2 are matched to Left, Right and Middle, so only the configured
            /// button counts.
            /// </summary>
            bool ClickDown
            {
                get {  return (Input.GetMouseButtonDown(0) && clickType == MouseClickType.Left)  || 
                              (Input.GetMouseButtonDown(1) && clickType == MouseClickType.Right) || 
                              (Input.GetMouseButtonDown(2) && clickType == MouseClickType.Middle); }
            }
            bool ClickUp
            {
                get {  return (Input.GetMouseButtonUp(0) && clickType == MouseClickType.Left)   || 
                              (Input.GetMouseButtonUp(1) && clickType == MouseClickType.Right)  || 
                              (Input.GetMouseButtonUp(2) && clickType == MouseClickType.Middle);}
            }

            void ClickEventHandler()
            {
                // 执行事件回调
                onClick_Void.InvokeGracefully();
                // The string callback receives the name of the GameObject hit at release, which is
                // the listener.
                onClick_String.InvokeGracefully(hitInfo.collider.name);
                onClick_GameObject.InvokeGracefully(hitInfo.collider.gameObject);

                //有且仅会执行一次点击事件,就将该监听对象移除
                if (triggerFrequency == EventTriggerFrequency.Once)
                {
                    // The hit object is the listener here, since Execute is only reached when the
                    // release hit it, so this ID is the unit's own key.
                    int instanceId = hitInfo.collider.gameObject.GetInstanceID();
                    eventDict[instanceId].Remove(this);

                    if (eventDict[instanceId].Count == 0)
                    {
                        // The emptied list is marked null instead of removed; the component's
                        // Update deletes such entries after all units have run.
                        eventDict[instanceId] = null;
                    }
                }
            }
        }
        

        /// <summary>
        /// A null value marks an entry that Update will delete.
        /// </summary>
        private static readonly Dictionary<int, List<ClickListenerUnit>>    eventDict= new Dictionary<int, List<ClickListenerUnit>>();




        /// <summary>
        /// A null camera falls back to Camera.main. An existing list for the same object is kept,
        /// so several units can listen to one object.
        /// </summary>
        public ClickListenerUnit CreateEvent(Camera eventCamera, GameObject listener)
        {
            int instanceId = listener.GetInstanceID();

            if (!eventDict.ContainsKey(instanceId))
            {
                eventDict.Add(instanceId, new List<ClickListenerUnit>());
            }

            return new ClickListenerUnit(listener, eventCamera != null ? eventCamera : Camera.main);
        }

        public void RemoveAllListener(GameObject listener0, params GameObject[] listeners)
        {
            RemoveAllListener(listener0);

            listeners.ForEach(RemoveAllListener);
        }
        public void RemoveAllListener(GameObject[] listeners)
        {
            listeners.ForEach(RemoveAllListener);
        }
        /// <summary>
        /// The key is dropped entirely, so this object's units are no longer run, and a later
        /// AddListener needs a fresh CreateEvent.
        /// </summary>
        void RemoveAllListener(GameObject listener)
        {
            int instanceId = listener.GetInstanceID();

            if (eventDict.ContainsKey(instanceId))
            {
                eventDict[instanceId] = null;
            }

            eventDict.Remove(instanceId);
        }
        
        private void Update()
        {
            if (eventDict.Count > 0)
            {
                // Each list is walked as a copy: a one-shot unit removes itself from it while it runs.
                eventDict.ForEach(x => new List<ClickListenerUnit>(x.Value).ForEach(u => u.Update()));
            
                // This purges the lists that one-shot units or RemoveAllListener left null.
                eventDict.ForEach(x => x.Value == null, x =>
                {
                    eventDict.Remove(x.Key);
                });
            }
            else
            {
                // Only this component and the Transform are listed, so the object is destroyed
                // only when those two are its sole components.
                Unity3DUtility.DestoryObjectWithComponentsOnly(this, transform);
            }
        }
    }
}
