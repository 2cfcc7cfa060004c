/*
 * Makes this transform follow a target in LateUpdate, after the target's Update has moved it. It
 * copies the target's rotation and keeps a world-space offset.
 */
using UnityEngine;

namespace GarreBex.Unity {
    public sealed class SyncCood : MonoBehaviour {
        public Transform target;

        public bool holdDefaultOffset = true;
        public bool isSyncPosition = true;
        public bool isSyncRotation = true;

        /// <summary>
        /// Set in Start or InitOffset only when holdDefaultOffset is true; otherwise it stays zero.
        /// It is never rotated with the target.
        /// </summary>
        private Vector3 offset;

        private void Start () {
            if (holdDefaultOffset) {

                this.offset = transform.position - this.target.position;
            }
        }

        private void LateUpdate () {
            if (isSyncPosition)
                transform.position = target.position + offset;
            if (isSyncRotation)
                transform.rotation = target.rotation;
        }

        public void InitOffset () {
            if (holdDefaultOffset) {

                this.offset = transform.position - this.target.position;
            }
        }
    }
}
