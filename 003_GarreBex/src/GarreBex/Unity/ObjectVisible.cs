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
                // The point is projected by the main camera, or taken as already in screen space
                // when there is none; points behind the camera are not told apart.
                var pos = RectTransformUtility.WorldToScreenPoint(Camera.main, transform.position);
                rect = new Rect(0, 0, Screen.width, Screen.height);
                IsVisible = rect.Contains(pos);
            }
        }
    }
}
