/*
 * Bobs the object along a direction around the world position it had at Awake. The offset follows
 * the sine of an angle that grows by speed radians per second, from startAngle to endAngle, both
 * given in degrees. At endAngle the angle either wraps and keeps going or, without loop, the
 * object hides and stops at its rest position.
 */
using GarreBex.Unity;
using UnityEngine;
using UnityEngine.Profiling;

namespace GarreBex.Unity
{
    public class FloatingEffect : MonoBehaviour
    {
        [SerializeField] private float Length = 0.05f;
        [SerializeField] private float speed = 1;
        [SerializeField] private Vector3 direction = Vector3.up;
        [SerializeField, Range(0, 360)] private float endAngle = 360;
        [SerializeField, Range(0, 360)] private float startAngle = 0;
        [SerializeField] private bool loop = true;
        private float currentAngle;
        private Vector3 startPos;

        private void Awake()
        {
            startPos = transform.position;
            // Normalized so that Length is the peak offset in world units.
            direction = direction.normalized;
            currentAngle = startAngle / 180 * Mathf.PI;
        }

        private void OnEnable()
        {
            // Enabling again restarts the motion at startAngle.
            currentAngle = startAngle / 180 * Mathf.PI;
        }

        private void Update()
        {
            currentAngle += Time.deltaTime * speed;
            // Wrapping subtracts the whole end angle rather than returning to startAngle: with
            // start 90 and end 360, the angle drops from about 2π to about 0.
            if (currentAngle >= endAngle / 180 * Mathf.PI)
            {
                if (loop)
                    currentAngle -= endAngle / 180 * Mathf.PI;
                else
                {
                    // Without loop the object is hidden and put back at its rest position.
                    this.Hide();
                    transform.position = startPos;
                    return;
                }
            }

            float pos = Mathf.Sin(currentAngle);
            transform.position = startPos + pos * Length * direction;
        }

        public void Activate()
        {
            this.Show();
        }
    }
}
