using System.Collections.Generic;
using GarreBex.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace UIFrame
{
    /// <summary>
    /// Counts the tweens that are currently disabling this Selectable. When the count drops to
    /// zero, it restores the enabled state captured on the first AddTween since the last restore.
    /// </summary>
    public class SelectableTweenMark:MonoBehaviour
    {
        private bool? isEnable;
        private List<TweenBase> linkTweens=new List<TweenBase>();
        public void AddTween(TweenBase tween)
        {
            if (isEnable == null)
            {
                // The state is captured only once, so enabling or disabling this Selectable while
                // it is marked is undone on restore.
                isEnable = GetComponent<Selectable>().enabled;
            }
            if (!linkTweens.Contains(tween))
            {
                linkTweens.Add(tween);
            }
            if (linkTweens.Count > 0)
            {
                GetComponent<Selectable>().enabled = false;
            }
        }

        public void RemoveTween(TweenBase tween)
        {
            linkTweens.Remove(tween);
            if (linkTweens.Count == 0)
            {
                // Calling this before any AddTween throws, because isEnable has no value yet.
                GetComponent<Selectable>().enabled = isEnable.Value;
                // The next AddTween captures the state afresh.
                isEnable = null;
            }
        }
    }
}
