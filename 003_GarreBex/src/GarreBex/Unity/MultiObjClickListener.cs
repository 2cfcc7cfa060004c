/*
 * Fires a callback for each listed object when it is clicked, and another once every tracked
 * object has been clicked. A single shared dictionary holds a clicked flag per object, so objects
 * from separate AddListener calls count toward the same completion until it is cleared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GarreBex.Unity {

    public class MultiObjClickListener : MonoBehaviour {

        private Dictionary<GameObject, bool> events = new Dictionary<GameObject, bool>();

        public static void AddListener(GameObject[] gos, Action<GameObject> onObjClick, Action onAllClick) {
            Unity3DUtility.GetOrAddComponent<MultiObjClickListener>(null).AddListenerImpl(gos, onObjClick, onAllClick);
        }

        private void AddListenerImpl(GameObject[] gos, Action<GameObject> onObjClick, Action onAllClick) {
            for (int i = 0; i < gos.Length; i++) {
                GameObject go = gos[i];
                // Dictionary.Add throws if the object is already tracked, including a repeat
                // within gos.
                this.events.Add(go, false);
                AddListener(go, () => {
                    this.events[go] = true;
                    onObjClick.InvokeGracefully(go);

                    if (!this.events.Exists(x => !x.Value)) {
                        this.events.Clear();
                        onAllClick.InvokeGracefully();
                    }
                });

            }
        }

        /// <summary>
        /// The click hook is built against Camera.main at registration time, and its frequency
        /// defaults to Once.
        /// </summary>
        private void AddListener(GameObject go, Action action,
            EventTriggerFrequency eventTriggerFrequency = EventTriggerFrequency.Once
            ) {
            SingleClickBasedRay.CreateEvent(Camera.main, go)
                .AddCallback(() => { action.InvokeGracefully(); })
                .AddTriggerFrequency(eventTriggerFrequency)
                .AddListener();
        }
    }
}
