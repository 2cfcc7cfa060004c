/*
 * Drives fade-style alpha values into callbacks without touching any visuals itself. StartBlinking
 * queues a BlinkingInfo on one component obtained through Unity3DUtility.GetOrAddComponent. That
 * component's Update steps every queued entry each frame and then drops those that report
 * completion. Each entry alternates a rise from 0 to 1 with a fall from 1 to 0, each lasting the
 * given delay in seconds, and passes the current value to its callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GarreBex.Unity
{
    public class BlinkingValueOutput : MonoBehaviour
    {
        #region Public

        public static void StartBlinking(int times, Action<float> onAlphaOutput)
        {
            // With this overload each rise and each fall lasts 0.4 seconds.
            StartBlinking(times, 0.4f, onAlphaOutput);
        }

        public static void StartBlinking(int times, float delayTime, Action<float> onAlphaOutput)
        {
            BlinkingValueOutput script = Unity3DUtility.GetOrAddComponent<BlinkingValueOutput>();
            script.infos.Add(new BlinkingInfo(times, delayTime, onAlphaOutput));
        }

        #endregion

        #region Unity

        private void Update()
        {
            if (infos.Count == 0)
            {
                return;
            }
            
            infos.ForEach(x => { x.Flash(); });
            // Removal comes after stepping, so an entry still delivers its final value on the
            // frame it completes.
            infos.RemoveAll(x => x.IsComplete);
        }

        #endregion

        #region AuxiliaryClass

        public class BlinkingInfo
        {
            public BlinkingInfo(int times, float deltaTime, Action<float> onAlphaOutput)
            {
                this.onAlphaOutput = onAlphaOutput;
                this.times = times;
                this.deltaTime = deltaTime;
                this.startTime = Time.time;
                this.flag = 1;
                IsComplete = false;
            }

            public bool IsComplete { get; private set; }

            public void Flash()
            {
                // Mathf.Lerp clamps its factor to 0..1, so a late frame at the end of a phase
                // outputs exactly 1 or 0.
                float deltaT = (Time.time - startTime) / deltaTime;
                if (flag == 1)
                {
                    onAlphaOutput.InvokeGracefully(Mathf.Lerp(0, 1, deltaT));
                }
                else if (flag == -1)
                {
                    onAlphaOutput.InvokeGracefully(Mathf.Lerp(1, 0, deltaT));
                }

                // Traced with times 1: a rise, then a fall, after which the count drops to 0 as
                // the next rise begins, and completion comes when that rise ends. A run therefore
                // has one more rise than falls and ends at 1. A count of 0 finishes after the
                // first rise, and a negative count moves away from zero, so the entry keeps
                // running.
                if (Time.time - startTime >= deltaTime)
                {
                    startTime = Time.time;
                    flag = -flag;
                    if (flag == 1) --times;
                    if (times == 0 && flag == -1) { IsComplete = true; }
                }
            }

            private Action<float> onAlphaOutput;
            private int times;
            private int flag;
            private float deltaTime;
            private float startTime;
        }

        #endregion

        #region UnitySerializeFiled

        [UnityEngine.SerializeField]
        private float deltaTime = 0.5f;

        #endregion

        #region Data

        private List<BlinkingInfo> infos = new List<BlinkingInfo>();

        #endregion
    }
}
