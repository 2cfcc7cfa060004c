/*
 * A graphic that builds an empty mesh, so it draws nothing while still being a MaskableGraphic
 * that UI raycasts can hit.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public sealed class EmptyImage4Raycast : MaskableGraphic
    {
        private EmptyImage4Raycast()
        {
            useLegacyMeshGeneration = false;
        }
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            toFill.Clear();
        }
    }
}
