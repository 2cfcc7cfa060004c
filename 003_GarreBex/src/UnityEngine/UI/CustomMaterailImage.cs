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
        private Material copy, copiedFrom;

        public override Material GetModifiedMaterial(Material baseMaterial)
        {
            Material material = base.GetModifiedMaterial(baseMaterial);
            // The base material is shared with other graphics, so the values go on this image's
            // own copy of it.
            if (material == baseMaterial)
            {
                if (copiedFrom != baseMaterial)
                {
                    copy = new Material(baseMaterial);
                    copiedFrom = baseMaterial;
                }
                material = copy;
            }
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
            // Forces a material rebuild so the new value shows: from the Mask in a parent down, or
            // from this image when there is none.
            Mask mask = GetComponentInParent<Mask>();
            MaskUtilities.NotifyStencilStateChanged(mask != null ? (Component)mask : this);
        }
        public float GetFloat(string name)
        {
            // Throws KeyNotFoundException for a name never set.
            return floatValues[name];
        }
    }
}
