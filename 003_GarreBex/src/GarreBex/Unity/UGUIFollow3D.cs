/*
 * Keeps a UI element over a 3D target by projecting the target through Camera.main every frame, on
 * enable and in SetTarget.
 */
using UnityEngine;

namespace GarreBex.Unity {
    public sealed class UGUIFollow3D : MonoBehaviour {
        [SerializeField] private bool alwaysSync = true;
        [SerializeField] private Transform targetTrans;
        private void Update () {
            if (alwaysSync) {
                SyncPosition ();
            }
        }

        private void OnEnable () {
            SyncPosition ();
        }

        public void SetTarget (Transform target) {
            targetTrans = target;
            SyncPosition ();
        }

        private void SyncPosition () {
            if (targetTrans == null || Camera.main == null)
                return;

            Vector3 screenPos = Camera.main.WorldToScreenPoint (targetTrans.position);
            // Screen pixels are written straight to the world position, which matches a Screen
            // Space Overlay canvas; z is kept.
            transform.position = new Vector3 (screenPos.x, screenPos.y, transform.position.z);
        }
    }
}
