using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    /// <summary>
    /// Holds shader float values and reapplies them every time the graphic rebuilds its material.
    /// </summary>
    public class CustomMaterailImage : Image
    {
        private Dictionary<string, float> floatValues = new Dictionary<string, float>();

        public override Material GetModifiedMaterial(Material baseMaterial)
        {
            Material material = base.GetModifiedMaterial(baseMaterial);
            // Applied on top of the base result, so these values win over the same properties set
            // on the source material.
            foreach (var keyValuePair in floatValues)
            {
                material.SetFloat(keyValuePair.Key, keyValuePair.Value);
            }

            return  material;
        }

        public void SetFloat(string name, float value)
        {
            floatValues[name] = value;
            // Forces a material rebuild so the new value shows; with no Mask in a parent the
            // argument is null.
            MaskUtilities.NotifyStencilStateChanged(GetComponentInParent<Mask>());
        }
        public float GetFloat(string name)
        {
            // Throws KeyNotFoundException for a name never set.
            return floatValues[name];
        }
    }
}
