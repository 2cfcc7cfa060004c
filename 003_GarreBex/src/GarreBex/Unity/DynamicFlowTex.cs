/*
 * Temporarily gives this renderer its own copy of replaceMaterial, kept in the inherited material
 * member, and StopFlow puts back the material the renderer had before.
 */
using UnityEngine;

namespace GarreBex.Unity
{
    public class DynamicFlowTex : FlowTex
    {
        #region UnitySerializeField
        [UnityEngine.SerializeField]
        private Material replaceMaterial;
        #endregion

        #region Data
        private Material srcMaterial;
        #endregion

        #region Unity
        public void StartFlow()
        {
            // Captured on every call, so StartFlow and StopFlow must alternate: a second StartFlow
            // stores the replacement copy as the material to restore.
            srcMaterial = GetComponent<Renderer>().material;
            material = new Material(replaceMaterial);
            GetComponent<Renderer>().material = material;
        }
        public void StopFlow()
        {
            // Assigns whatever StartFlow captured, which is null if StartFlow never ran.
            GetComponent<Renderer>().material = srcMaterial;
        }
        #endregion
    }
}
