/*
 * Forces a layout group's RectTransform to rebuild at once and again at the end of the frame,
 * through a coroutine started by CoroutineRunner.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
using System.Collections;

namespace GarreBex.Unity
{
    public static class LayoutGroupExtensions
    {
        /// <summary>
        /// UpdateLayout
        /// </summary>
        /// <param name="layoutGroup"></param>
        public static void UpdateLayout(this LayoutGroup layoutGroup)
        {
            CoroutineRunner.StartMyCoroutine(UpdateLayoutCoroutine(layoutGroup.GetRectTransform()));
        }     

        static IEnumerator UpdateLayoutCoroutine(RectTransform rect)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
            // The second rebuild picks up sizes that changed later in the same frame.
            yield return new WaitForEndOfFrame();

            LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
        }
    }
}
