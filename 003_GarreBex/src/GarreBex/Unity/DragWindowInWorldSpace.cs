/*
 * Lets the user drag a UI panel on a world-space canvas with the left mouse button. At drag start
 * it records the gap between the pointer and the panel. On each drag it converts the mouse
 * position to canvas units, subtracts that gap and clamps the result inside the canvas. Awake
 * reads the canvas position and size once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace GarreBex.Unity {
    public class DragWindowInWorldSpace : MonoBehaviour, IDragHandler, IEventSystemHandler, IBeginDragHandler {
        private RectTransform m_DraggingPanel;
        private Vector3 canvasPos;
        private Vector2 canvasSize;
        private Vector3 offset;

        private void Awake () {
            RectTransform canvas = this.FindComponentInParentChain<Canvas> ().transform as RectTransform;
            this.canvasPos = canvas.position;
            this.canvasSize = canvas.rect.size;
            this.m_DraggingPanel = GetComponent<RectTransform> ();
        }

        void IBeginDragHandler.OnBeginDrag (PointerEventData data) {
            // Stored so the panel keeps its grip point under the pointer instead of snapping its
            // pivot to it.
            this.offset = GetInputInWorldSpace (Input.mousePosition) - this.m_DraggingPanel.position;
        }

        void IDragHandler.OnDrag (PointerEventData data) {
            if (Input.GetMouseButton (0)) {
                SetDraggedPosition (data);
            }
        }

        Vector3 GetInputInWorldSpace (Vector3 input) {
            // Maps screen pixels to canvas units centered on zero. With a 1920-wide screen and
            // canvas, mouse x 960 gives 960/1920*1920 - 960 = 0, and mouse x 0 gives -960.
            float x = input.x / Screen.width * this.canvasSize.x - this.canvasSize.x / 2;
            float y = input.y / Screen.height * this.canvasSize.y - this.canvasSize.y / 2;
            return new Vector3 (x, y, this.canvasPos.z);
        }
        private void SetDraggedPosition (PointerEventData data) {
            this.m_DraggingPanel.position = GetInputInWorldSpace (Input.mousePosition) - offset;

            var currentPos = this.m_DraggingPanel.position;
            var panelSize = this.m_DraggingPanel.sizeDelta;

            // Each bound is tested against the position from before any clamping. For a 1920-wide
            // canvas and a 600-wide panel, x is held between 200 - 960 = -760 and 960 - 200 = 760.
            if (currentPos.x <= panelSize.x / 3 - this.canvasSize.x / 2) {
                this.m_DraggingPanel.position = new Vector3 (panelSize.x / 3 - this.canvasSize.x / 2, this.m_DraggingPanel.position.y, this.m_DraggingPanel.position.z);
            }

            if (currentPos.x >= this.canvasSize.x / 2 - panelSize.x / 3) {
                this.m_DraggingPanel.position = new Vector3 (this.canvasSize.x / 2 - panelSize.x / 3, this.m_DraggingPanel.position.y, this.m_DraggingPanel.position.z);
            }

            if (currentPos.y <= panelSize.y / 3 - this.canvasSize.y / 2) {
                this.m_DraggingPanel.position = new Vector3 (this.m_DraggingPanel.position.x, panelSize.y / 3 - this.canvasSize.y / 2, this.m_DraggingPanel.position.z);
            }

            if (currentPos.y >= this.canvasSize.y / 2 - panelSize.y / 3) {
                this.m_DraggingPanel.position = new Vector3 (this.m_DraggingPanel.position.x, this.canvasSize.y / 2 - panelSize.y / 3, this.m_DraggingPanel.position.z);
            }
        }
    }
}
