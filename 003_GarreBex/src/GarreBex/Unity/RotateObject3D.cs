/*
 * Lets the user turn an object by dragging with the left mouse button, easing toward angles built
 * from mouse movement. Stopping either leaves the rotation as it is or eases back to the rotation
 * saved at start over about one second, after which the component may destroy itself.
 */
using UnityEngine;
namespace GarreBex.Unity
{
    public sealed class RotateObject3D : MonoBehaviour
    {
        #region static
        /// <summary>
        /// 开始旋转.
        /// </summary>
        public static RotateObject3D StartRotate(GameObject go, float speed)
        {
            // The value is passed on as the easing rate, not as mouse sensitivity, which stays at
            // the speed field's 5 degrees per axis unit.
            return go.GetOrAddComponent<RotateObject3D>(x =>
            {
                x.StartRotate(speed);
            });
        }
        /// <summary>
        /// 停止旋转.
        /// </summary>
        public static void StopRotate(GameObject go, bool isReset = true, bool isDestoryScript = true)
        {
            var mono = Unity3DUtility.GetComponent<RotateObject3D>(go);
            if (mono != null)
            { mono.StopRotate(isReset, isDestoryScript); }

        }
        #endregion

        private int speed = 5;
        private float lerpSpeed = 3f;

        private float angle_X;
        private float angle_Y;

        private Quaternion srcRotation;
        private float resetDelay;

        private bool isReset;
        private bool isDestoryAfterReset;
        private bool isRotate;

        /// <summary>
        /// Saves the current rotation as the target for a later reset, and as the angles the mouse
        /// turns from.
        /// </summary>
        private void StartRotate(float _lerpSpeed)
        {
            srcRotation = transform.rotation;
            // angle_X holds yaw (rotation about y) and angle_Y holds pitch, matching the argument
            // order of Quaternion.Euler in Update.
            angle_X = transform.eulerAngles.y;
            angle_Y = transform.eulerAngles.x;

            isRotate = true;
            isReset = false;

            lerpSpeed = _lerpSpeed;
        }
        private void StopRotate(bool _isReset = true, bool _isDestoryScript = true)
        {
            isRotate = false;

            if (_isReset)
            {
                ResetRotate(_isDestoryScript);
            }
            else
            {
                if (_isDestoryScript)
                {
                    // Without a reset, the rotation stays where the user left it.
                    GameObject.DestroyImmediate(this);
                }
            }
        }
        private void ResetRotate(bool _isDestoryAfterReset)
        {
            isReset = true;
            isRotate = false;

            isDestoryAfterReset = _isDestoryAfterReset;
            resetDelay = Time.time;
        }
        private void Update()
        {
            if (isReset)
            {
                // Seconds since the reset began, used directly as the slerp fraction: half a
                // second in, each frame covers half the remaining angle, and past one second Slerp
                // clamps to 1 and lands exactly on srcRotation.
                float delay = Time.time - resetDelay;
                transform.rotation = Quaternion.Slerp(transform.rotation, srcRotation, delay);
                if (delay > 1)
                {
                    isReset = false;
                    if (isDestoryAfterReset)
                    {
                        GameObject.DestroyImmediate(this);
                    }
                }
            }

            if (isRotate)
            {
                if (Input.GetMouseButton(0))
                {
                    // For example, a Mouse X value of 0.2 lowers the yaw by 0.2 × 5 = 1 degree;
                    // roll in the target rotation is always 0.
                    angle_X -= (Input.GetAxis("Mouse X") * speed);
                    angle_Y += (Input.GetAxis("Mouse Y") * speed);
                    // With lerpSpeed 3 at 60 fps, each frame covers 0.05 of the gap to the target.
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(angle_Y, angle_X, 0), Time.deltaTime * lerpSpeed);
                }
            }
        }
    }
}
