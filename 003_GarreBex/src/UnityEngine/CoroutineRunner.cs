/*
 * Gives static code a shared MonoBehaviour to run coroutines on, obtained lazily through Instance
 * and cached. GetLayoutRect uses it to poll a RectTransform until layout gives it a nonzero size,
 * then hands the rect to a callback.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using GarreBex.Unity;
using GarreBex;
namespace UnityEngine
{
    public class CoroutineRunner : MonoBehaviour
    {
        private static CoroutineRunner instance;
        public static CoroutineRunner Instance
        {
            get
            {
                // A destroyed instance also compares equal to null, so a new one is obtained.
                if (CoroutineRunner.instance == null)
                {
                    CoroutineRunner.instance = Unity3DUtility.GetOrAddComponent<CoroutineRunner>(null);
                }
                return CoroutineRunner.instance;
            }
        }
        public static void StartMyCoroutine(IEnumerator iEnumerator)
        {
            CoroutineRunner.Instance.StartCoroutine(iEnumerator);
        }
        /// <summary>
        /// Stopping works only with the same enumerator object that was started.
        /// </summary>
        public static void StopMyCoroutine(IEnumerator iEnumerator)
        {
            CoroutineRunner.Instance.StopCoroutine(iEnumerator);
        }
        /// <summary>
        /// 等待布局重建完成后获取矩形大小
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <param name="action"></param>
        public static void GetLayoutRect(RectTransform rectTransform, Action<Rect> action)
        {
            StartMyCoroutine(Instance.GetRect(rectTransform, action));
        }
        IEnumerator GetRect(RectTransform rectTransform, Action<Rect> action)
        {
            // Polls every frame: if either side is still about zero, forces a rebuild and waits
            // for the end of the frame before checking again.
            while (Mathf.Approximately(rectTransform.rect.width, 0) || Mathf.Approximately(rectTransform.rect.height, 0))
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
                yield return new WaitForEndOfFrame();
            }
            action(rectTransform.rect);
        }
    }
}
