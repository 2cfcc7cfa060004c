/*
 * Remembers the parent a transform had when it woke, so the object can be moved elsewhere and
 * later returned. SetParent returns the controller for chaining, ResetParent goes back to the
 * remembered parent, and ClearParent moves the object to the scene root.
 */
using UnityEngine;

namespace GarreBex.Unity
{
    public class ParentController : MonoBehaviour
    {
        #region  Internal
        private void Awake()
        {
            // Captured once in Awake, so later SetParent calls do not change what ResetParent
            // restores.
            originParent = this.GetParent();
        }

        #endregion

        #region Public Method
        public ParentController SetParent(Transform parent)
        {
            // The one-argument Transform.SetParent keeps the world position, rotation and scale
            // and adjusts the local values to match.
            transform.SetParent(parent);
            return this;
        }

        public void ResetParent()
        {
            transform.SetParent(originParent);
        }

        public void ClearParent()
        {
            transform.SetParent(null);
        }

        #endregion

        #region Data

        private Transform originParent;

        #endregion
    }
}
