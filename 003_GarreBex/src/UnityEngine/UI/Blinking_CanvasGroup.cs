/*
 * Fades CanvasGroups in and out a set number of times. StartBlinking queues a BlinkingInfo on a
 * Blinking_CanvasGroup obtained through Unity3DUtility.GetOrAddComponent. That component's Update
 * steps every queued info each frame and drops the finished ones. Enabling a component of this
 * type queues its own CanvasGroup with the serialized times and delayTime.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// CanvasGroup的扩展
    /// CanvasGroup用来实现淡入淡出特效
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class Blinking_CanvasGroup : MonoBehaviour
    {
        [SerializeField]
        private bool defaultBlinking;

        private List<BlinkingInfo> infos = new List<BlinkingInfo>();

        public static void StartBlinking(CanvasGroup canvasGroup, int times, float delayTime = 0.4f)
        {
            StartBlinking(new CanvasGroup[1] { canvasGroup }, times, delayTime);
        }
        public static void StartBlinking(CanvasGroup[] canvasGroups, int times, float delayTime = 0.4f)
        {
            Blinking_CanvasGroup blinking = GarreBex.Unity.Unity3DUtility.GetOrAddComponent<Blinking_CanvasGroup>(null);
            blinking.infos.Add(new BlinkingInfo(canvasGroups, times, delayTime));
        }

        public class BlinkingInfo
        {
            CanvasGroup[] groups;
            int times;   //次数
            int flag; //标记
            float deltaTime;  //每次闪烁的间隔
            float startTime;   // 闪烁开始的时间

            public BlinkingInfo(CanvasGroup[] groups, int times, float deltaTime)
            {
                this.groups = groups;
                this.times = times;
                this.deltaTime = deltaTime;
                this.startTime = Time.time;
                this.flag = 1;
                IsComplete = false;
            }

            public bool IsComplete { get; private set; }

            public void Flash()
            {
                // lerp goes past 1 once a phase overruns deltaTime; Mathf.Lerp clamps it, so alpha
                // holds at 0 or 1 until the phase flips.
                float lerp = (Time.time - startTime) / deltaTime;
                foreach (var canvasGroup in groups)
                {
                    if (flag == 1)
                        canvasGroup.alpha = Mathf.Lerp(0, 1, lerp);
                    else if (flag == -1)
                        canvasGroup.alpha = Mathf.Lerp(1, 0, lerp);
                }
                // Phases alternate between fade in (flag 1) and fade out (flag -1), each deltaTime
                // long, and times drops when a fade out ends. With times 1 the sequence is in, out
                // (times becomes 0), in, then complete with alpha at 1. A negative count never
                // reaches 0, so such an entry stays queued.
                if (Time.time - startTime >= deltaTime)
                {
                    startTime = Time.time;
                    flag = -flag;
                    if (flag == 1)
                        times--;

                    if (times == 0 && flag == -1)   //闪烁结束
                    {
                        IsComplete = true;
                    }
                }
            }

        }

        void OnEnable()
        {
            StartBlinking(GetComponent<CanvasGroup>(), times, delayTime);
        }

        void Update()
        {
            if (infos.Count == 0)
                return;

            // Every Flash runs before RemoveAll, so the list is not changed while ForEach walks
            // it.
            infos.ForEach(x => { x.Flash(); });

            //移除已经完成渐变的信息
            infos.RemoveAll(x => x.IsComplete);
        }

        [SerializeField]
        private float delayTime = 0.4f;
        [SerializeField]
        private int times = 1;
    }
}
