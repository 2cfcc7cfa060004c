/*
 * Spins the object about one local axis at speed degrees per second while rotation is on.
 * StartRotate seeds the accumulated Euler angles from the current local rotation, so the spin
 * continues from the present pose.
 */
using GarreBex.Unity;
using UnityEngine;

namespace GarreBex.Unity
{
    public class RotateAxis : MonoBehaviour
    {
        [SerializeField] private float speed = 300;
        [SerializeField] private Axis axis;
        [SerializeField] private bool isRotate = false;

        private Vector3 angle;

        void Update()
        {
            if (!isRotate)
                return;
            // A unit vector on the chosen axis; Axis.Y gives (0, 1, 0).
            var rotate = new Vector3(axis == Axis.X ? 1 : 0, axis == Axis.Y ? 1 : 0, axis == Axis.Z ? 1 : 0);
            angle += rotate * Time.deltaTime * speed;

            transform.localRotation = Quaternion.Euler(angle);
        }

        public void StartRotate(float speed)
        {
            this.speed = speed;
            StartRotate();
        }

        public void StartRotate()
        {
            isRotate = true;
            angle = transform.localEulerAngles;
        }

        public void StopRotate()
        {
            isRotate = false;
        }
    }
}
