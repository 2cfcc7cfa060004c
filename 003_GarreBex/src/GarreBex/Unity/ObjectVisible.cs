using GarreBex.Unity;
using UnityEngine;
using UnityEngine.Profiling;

namespace GarreBex.Unity
{
    /// <summary>
    /// Samples every fifth frame whether the object's position projects inside the screen
    /// rectangle.
    /// </summary>
    public class ObjectVisible : MonoBehaviour
    {
        public bool IsVisible { get; private set; }

        private Rect rect;
        private int count;

        private void Update()
        {
            count++;
            if (count % 5 == 0)
            {
                // With no camera passed, the point is projected as if already in screen space;
                // points behind a camera are not told apart.
                var pos = RectTransformUtility.WorldToScreenPoint(null, transform.position);
                rect = new Rect(0, 0, Screen.width, Screen.height);
                IsVisible = rect.Contains(pos);
            }
        }
    }
}
