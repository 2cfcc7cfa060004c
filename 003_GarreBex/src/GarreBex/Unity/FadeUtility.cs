/*
 * Fades a GameObject in or out with UTween2.DoFade over a time in seconds. ShaderCache.AddCache
 * runs before the tween and ResumeCache after it, and the caller's onComplete runs last.
 */
using UnityEngine;
using System;

namespace GarreBex.Unity
{
    public class FadeUtility : MonoBehaviour
    {
        #region Public

        public static void FadeShow(GameObject go, float fadeTime, Action onComplete)
        {
            // The object is shown before the fade starts so that the rise from 0 to 1 is visible.
            go.Show();
            ShaderCache.AddCache(go);
            UTween2.DoFade(go.transform, 0, 1, fadeTime, UTween2.MoveType.Liner, () => { ShaderCache.ResumeCache(go); onComplete.InvokeGracefully(); });
        }

        public static void FadeHide(GameObject go, float fadeTime, Action onComplete)
        {            
            ShaderCache.AddCache(go);
            // Hiding waits until the fade reaches 0, so the object stays active while it fades,
            // and the cache is resumed after hiding and before onComplete.
            UTween2.DoFade(go.transform, 1, 0, fadeTime, UTween2.MoveType.Liner, () => { go.Hide();ShaderCache.ResumeCache(go); onComplete.InvokeGracefully(); });
        }

        #endregion

    }
}
