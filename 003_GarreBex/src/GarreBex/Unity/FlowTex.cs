using UnityEngine;

namespace GarreBex.Unity
{
    /// <summary>
    /// 流动贴图
    /// Scrolls the main texture of material by speed each frame; with no material set, nothing flows.
    /// </summary>
    public class FlowTex : MonoBehaviour
    {
        [SerializeField]
        private Vector2 speed;

        protected Material material;

        void Update()
        {
            if (material == null) return;
            material.mainTextureOffset += speed * Time.deltaTime;
        }
    }
}
