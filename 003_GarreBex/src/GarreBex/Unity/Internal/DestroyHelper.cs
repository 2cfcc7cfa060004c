/*
 * Destroys a GameObject or Component, waits until Unity reports it gone, then runs the callback
 * and removes this helper component. Each StartDestroy call runs its own coroutine on the helper.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GarreBex.Unity.Internal
{
    /// <summary>
    /// 删除辅助类
    /// </summary>
    class DestroyHelper : MonoBehaviour
    {
        /// <summary>
        /// 启动删除yield
        /// </summary>
        /// <param name="action">删除成功后的回调</param>
        internal void StartDestroy(GameObject go, Action action)
        {
            StartCoroutine(DestroyIEnum(go, action));
        }

        /// <summary>
        /// 启动删除yield
        /// </summary>
        /// <param name="action">删除成功后的回调</param>
        internal void StartDestroy(Component com, Action action)
        {
            StartCoroutine(DestroyIEnum(com, action));
        }

        IEnumerator DestroyIEnum(GameObject go, Action action)
        {
            Destroy(go);
            // Unity's overloaded == treats a destroyed object as null only once the deferred
            // Destroy has been processed, so this loop always waits at least one end of frame.
            while (go != null)
            {
                yield return new WaitForEndOfFrame();
            }
            action.InvokeGracefully();
            Destroy(this);
        }

        IEnumerator DestroyIEnum(Component com, Action action)
        {
            Destroy(com);
            while (com != null)
            {
                yield return new WaitForEndOfFrame();
            }
            action.InvokeGracefully();
            // Removing the helper also stops any of its other coroutines that are still waiting.
            Destroy(this);
        }
    }
}
