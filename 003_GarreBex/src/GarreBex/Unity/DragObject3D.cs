/*
 * Moves an object with the mouse along the axes picked by a Direction value, keeping the other
 * coordinates fixed. StartDrag resolves the camera, arms the component and records the screen
 * position and offset. Each mouse press records them again, and each drag event places the object
 * from the current mouse position. StopDrag disarms it and, by default, destroys the component at
 * once.
 */
using UnityEngine;
namespace GarreBex.Unity
{
    public sealed class DragObject3D : MonoBehaviour
    {
        #region static

        /// <summary>
        /// 开始拖拽.
        /// </summary>
        /// <param name="go">拖拽物体.</param>
        /// <param name="rayCamera">操作摄像机.</param>
        /// <param name="dragType">拖拽平面.</param>
        public static DragObject3D StartDrag(GameObject go, Camera rayCamera, Direction dragType)
        {
            return go.GetOrAddComponent<DragObject3D>(x =>
            {
                // Init must run before StartDrag, since CalculateOffset reads the camera set
                // there.
                x.Init(rayCamera, dragType).StartDrag();
            });
        }
        /// <summary>
        /// 停止拖拽.
        /// </summary>
        /// <param name="go">拖拽物体.</param>
        /// <param name="isDestoryScript">是否销毁脚本.</param>
        public static void StopDrag(GameObject go, bool isDestoryScript = true)
        {
            var mono = Unity3DUtility.GetComponent<DragObject3D>(go);
            if (mono != null)
            { mono.StopDrag(isDestoryScript); }
        }
        #endregion

        [SerializeField]
        private Direction type = Direction.NONE;

        private Vector3 screenPos;
        private Vector3 offsetPos;

        private Camera rayCamera;

        /// <summary>
        /// Gates both offset capture and movement; while it is false the mouse events do nothing.
        /// </summary>
        private bool isPlay = false;

        private DragObject3D Init(Camera _rayCamera, Direction _dragType)
        {
            type = _dragType;
            rayCamera = _rayCamera;
            if (!_rayCamera)
            {
                rayCamera = Camera.main;
            }
            return this;
        }
        private void StartDrag()
        {
            // isPlay is set first because CalculateOffset does nothing while it is false.
            isPlay = true;
            CalculateOffset();
        }
        private void StopDrag(bool _isDestoryScript = true)
        {
            isPlay = false;
            // With isDestoryScript false the component stays attached but ignores the mouse until
            // isPlay is set again.
            if (_isDestoryScript)
            {
                GameObject.DestroyImmediate(this);
            }

        }
        /// <summary>
        /// OnMouseDown and OnMouseDrag arrive only if this object has a Collider.
        /// </summary>
        private void OnMouseDown()
        {
            CalculateOffset();
        }
        private void OnMouseDrag()
        {
            if (isPlay)
            {
                Vector3 newPos = Unity3DUtility.CalculateScreenToWorldPosition(rayCamera, screenPos, offsetPos);
                // Each case copies only the chosen axes from newPos: for XZ, dragging moves the
                // object across x and z while y stays where it was, and NONE leaves it in place.
                switch (type)
                {
                    case Direction.NONE:
                        break;
                    case Direction.X:
                        transform.position = new Vector3(newPos.x, transform.position.y, transform.position.z);
                        break;
                    case Direction.Y:
                        transform.position = new Vector3(transform.position.x, newPos.y, transform.position.z);
                        break;
                    case Direction.Z:
                        transform.position = new Vector3(transform.position.x, transform.position.y, newPos.z);
                        break;
                    case Direction.XY:
                        transform.position = new Vector3(newPos.x, newPos.y, transform.position.z);
                        break;
                    case Direction.XZ:
                        transform.position = new Vector3(newPos.x, transform.position.y, newPos.z);
                        break;
                    case Direction.YZ:
                        transform.position = new Vector3(transform.position.x, newPos.y, newPos.z);
                        break;
                    case Direction.XYZ:
                        transform.position = new Vector3(newPos.x, newPos.y, newPos.z);
                        break;
                }
            }
        }
        private void CalculateOffset()
        {
            if (isPlay)
            {
                offsetPos = Unity3DUtility.CalculateScreenToWorldOffset(rayCamera, transform.position, out screenPos);
            }
        }
    }
}
