/*
 * Lets the user drag objects with the mouse onto preset positions. Each entry point attaches a
 * private MonoBehaviour that builds a translucent red copy of the object at every target and then
 * follows the mouse while it drags. Once the object comes within the allowed distance of a target,
 * it snaps there, fires the callbacks, and removes its copies and then itself. For several
 * objects, one coordinator hands all of them the same targets; each time one lands, it drops that
 * target and has the rest rebuild their copies for what is left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace GarreBex.Unity
{
    public class DragAndDrop
    {
        #region static
        #region 通用单个物体拖拽
        /// <summary>
        /// 拖拽成功后执行.
        /// </summary>
        /// <param name="go">拖拽物体.</param>
        /// <param name="dragCamera">操作摄像机.</param>
        /// <param name="desPosition">指定位置.</param>
        /// <param name="allowMaxErrorDistance">小于此距离则成功.</param>
        public static void StartDragAndDrop(GameObject go, Camera dragCamera, Vector3[] desPosition, float allowMaxErrorDistance, Action onCompleted_Void, params Component[] noCopy)
        {
            // Only one of the three callback slots is filled per overload; the other two are
            // passed as null.
            go.GetOrAddComponent<DragAndDrop_OneToMore>(x =>
            {
                x.StartDragImmediately(dragCamera, desPosition, allowMaxErrorDistance, onCompleted_Void, null, null, noCopy);
            });
        }
        public static void StartDragAndDrop(GameObject go, Camera dragCamera, Vector3[] desPosition, float allowMaxErrorDistance, Action<string> onCompleted_String, params Component[] noCopy)
        {
            go.GetOrAddComponent<DragAndDrop_OneToMore>(x =>
            {
                x.StartDragImmediately(dragCamera, desPosition, allowMaxErrorDistance, null, onCompleted_String, null, noCopy);
            });
        }
        public static void StartDragAndDrop(GameObject go, Camera dragCamera, Vector3[] desPosition, float allowMaxErrorDistance, Action<GameObject> onCompleted_GameObject, params Component[] noCopy)
        {
            go.GetOrAddComponent<DragAndDrop_OneToMore>(x =>
            {
                x.StartDragImmediately(dragCamera, desPosition, allowMaxErrorDistance, null, null, onCompleted_GameObject, noCopy);
            });
        }

        /// <summary>
        /// Single-position overloads wrap the position in a one-element array, so the same snapping
        /// code serves both forms.
        /// </summary>
        public static void StartDragAndDrop(GameObject go, Camera dragCamera, Vector3 desPosition, float allowMaxErrorDistance, Action onCompleted_Void, params Component[] noCopy)
        {
            go.GetOrAddComponent<DragAndDrop_OneToMore>(x =>
            {
                x.StartDragImmediately(dragCamera, new[] { desPosition }, allowMaxErrorDistance, onCompleted_Void, null, null, noCopy);
            });
        }
        public static void StartDragAndDrop(GameObject go, Camera dragCamera, Vector3 desPosition, float allowMaxErrorDistance, Action<string> onCompleted_String, params Component[] noCopy)
        {
            go.GetOrAddComponent<DragAndDrop_OneToMore>(x =>
            {
                x.StartDragImmediately(dragCamera, new[] { desPosition }, allowMaxErrorDistance, null, onCompleted_String, null, noCopy);
            });
        }
        public static void StartDragAndDrop(GameObject go, Camera dragCamera, Vector3 desPosition, float allowMaxErrorDistance, Action<GameObject> onCompleted_GameObject, params Component[] noCopy)
        {
            go.GetOrAddComponent<DragAndDrop_OneToMore>(x =>
            {
                x.StartDragImmediately(dragCamera, new[] { desPosition }, allowMaxErrorDistance, null, null, onCompleted_GameObject, noCopy);
            });
        }
        public static void StartDragAndDrop(GameObject go, Camera dragCamera, Vector3 desPosition, Vector3 desAngle, float allowMaxErrorDistance, Action onCompleted_Void, params Component[] noCopy)
        {
            go.GetOrAddComponent<DragAndDrop_OneToMore>(x =>
            {
                // The angle has to be stored before StartDragImmediately runs, because CreateClone
                // reads targetEulerAngles when it turns the copies.
                x.SetTargetAngle(desAngle);
            }).StartDragImmediately(dragCamera, new[] { desPosition }, allowMaxErrorDistance, onCompleted_Void, null, null, noCopy);
        }
        public static void StartDragAndDrop(GameObject go, Camera dragCamera, Vector3 desPosition, Vector3 desAngle, float allowMaxErrorDistance, Action<string> onCompleted_String, params Component[] noCopy)
        {
            go.GetOrAddComponent<DragAndDrop_OneToMore>(x =>
            {
                x.SetTargetAngle(desAngle);
            }).StartDragImmediately(dragCamera, new[] { desPosition }, allowMaxErrorDistance, null, onCompleted_String, null, noCopy);
        }
        public static void StartDragAndDrop(GameObject go, Camera dragCamera, Vector3 desPosition, Vector3 desAngle, float allowMaxErrorDistance, Action<GameObject> onCompleted_GameObject, params Component[] noCopy)
        {
            go.GetOrAddComponent<DragAndDrop_OneToMore>(x =>
            {
                x.SetTargetAngle(desAngle);
            }).StartDragImmediately(dragCamera, new[] { desPosition }, allowMaxErrorDistance, null, null, onCompleted_GameObject, noCopy);
        }
        #endregion

        public static void StartDragAndDrop(GameObject[] go, Camera dragCamera, Vector3[] desPosition, float allowMaxErrorDistance, Action<string> onCompleted_Void)
        {
            // The coordinator is not stored here; it stays reachable through the completion
            // lambdas it hands to each object's component.
            new DragAndDrop_MoreToMore().StartDrag(dragCamera, go, desPosition, allowMaxErrorDistance, onCompleted_Void);
        }
        #endregion

        private sealed class DragAndDrop_OneToMore : MonoBehaviour
        {
            Vector3 offsetToMousePosition;//偏移量
            Vector3 screenPosition;//屏幕坐标
            /// <summary>
            /// Indexed together with cloneList: entry i of each refers to the same target.
            /// </summary>
            Vector3[] targetPositions;//指定

            /// <summary>
            /// (-999, -999, -999) marks that no angle was set; CreateClone turns the copies only
            /// when the value differs from it.
            /// </summary>
            Vector3 targetEulerAngles = new Vector3(-999, -999, -999);//设置角度

            List<GameObject> cloneList = new List<GameObject>();
            float minDistance;//距离
            Camera dragCamera = null;//摄像机
            /// <summary>
            /// Alpha of the copies' red tint; SetColor divides 0.3 by the number of open targets,
            /// so 3 targets give 0.1.
            /// </summary>
            float colorAlpha = 0.3f;//透明度

            /// <summary>
            /// Component instances whose types are stripped from every copy; only their types
            /// matter.
            /// </summary>
            Component[] noCopy = new Component[0];

            Action onCompleted_Void = null;
            Action<string> onCompleted_String = null;
            Action<GameObject> onCompleted_GameObject = null;//回调

            /// <summary>
            /// Set only by SetTargetAngle; gates whether the dragged object takes targetEulerAngles
            /// when it snaps.
            /// </summary>
            bool setAngle = false;
            /// <summary>
            /// Used by the coordinator to learn which target position was reached.
            /// </summary>
            Action<Vector3> completeCallBack;

            /// <summary>
            /// Callbacks and noCopy must be stored and the camera resolved before CreateClone and
            /// CalculateOffset, which read them; a missing camera falls back to Camera.main.
            /// </summary>
            internal void StartDragImmediately(Camera _dragCamera, Vector3[] targetPos, float dis, Action onCompleted_Void, Action<string> onCompleted_String, Action<GameObject> onCompleted_GameObject, params Component[] noCopy)
            {
                minDistance = dis;

                this.onCompleted_Void = onCompleted_Void;
                this.onCompleted_String = onCompleted_String;
                this.onCompleted_GameObject = onCompleted_GameObject;
                this.noCopy = noCopy;

                dragCamera = _dragCamera;

                if (!_dragCamera)
                {
                    dragCamera = Camera.main;
                }
                CreateClone(targetPos);
                CalculateOffset();
            }
            /// <summary>
            /// Coordinator variant: it passes a position callback and a name callback and gets the
            /// component back, while noCopy keeps whatever value it already had.
            /// </summary>
            internal DragAndDrop_OneToMore StartDrag(Camera _dragCamera, Vector3[] targetPos, float dis, Action<Vector3> completeCallBack, Action<string> completeAction)
            {
                minDistance = dis;
                targetPositions = targetPos;

                dragCamera = _dragCamera;
                onCompleted_String = completeAction;
                this.completeCallBack = completeCallBack;
                if (!_dragCamera)
                {
                    dragCamera = Camera.main;
                }
                CreateClone(targetPos);
                CalculateOffset();
                return this;
            }
            internal DragAndDrop_OneToMore SetTargetAngle(Vector3 targetEulerAngles)
            {
                this.targetEulerAngles = targetEulerAngles;
                setAngle = true;
                return this;
            }

            /// <summary>
            /// Old copies are removed before new ones are made, so cloneList always has one entry
            /// per element of targetPositions, which DistanceCheck relies on when it indexes both.
            /// </summary>
            internal void CreateClone(Vector3[] targetPos)
            {
                targetPositions = targetPos;

                ClearClone();

                for (int i = 0, length = targetPos.Length; i < length; i++)
                {
                    cloneList.Add(CreateClone(targetPos[i]));
                }
            }
            /// <summary>
            /// With no targets left the count is 0, and float division then gives infinity rather
            /// than an exception; CreateClone gets an empty array at that point and builds nothing.
            /// </summary>
            internal void SetColor(float gosNum)
            {
                colorAlpha = 0.3f / gosNum;
            }


            /// <summary>
            /// Unity sends mouse events only to objects with a Collider, which is also why the
            /// copies have theirs removed.
            /// </summary>
            private void OnMouseDrag()
            {
                UpdatePosition();
                DistanceCheck();
            }


            private void OnMouseDown()
            {
                // Recomputing the offset at each press keeps the object from jumping to the cursor
                // when a new drag starts.
                CalculateOffset();
            }
            private void CalculateOffset()
            {
                offsetToMousePosition = Unity3DUtility.CalculateScreenToWorldOffset(dragCamera, transform.position, out screenPosition);
            }
            private void UpdatePosition()
            {
                transform.position = Unity3DUtility.CalculateScreenToWorldPosition(dragCamera, screenPosition, offsetToMousePosition);
            }

            private void DistanceCheck()
            {
                int cloneCount = cloneList.Count;
                if (cloneCount > 0)
                {
                    for (int i = 0; i < cloneCount; i++)
                    {
                        // Targets are tested in array order and the first one closer than
                        // minDistance wins: with minDistance 0.5, a target 0.3 away snaps, but one
                        // exactly 0.5 away does not.
                        if (Vector3.Distance(transform.position, targetPositions[i]) < minDistance)
                        {
                            transform.position = targetPositions[i];
                            if (setAngle == true)
                            {
                                transform.localEulerAngles = targetEulerAngles;
                            }
                            // Callbacks run in this order: name, no argument, the object, then the
                            // reached position.
                            onCompleted_String.InvokeGracefully(name);
                            onCompleted_Void.InvokeGracefully();
                            onCompleted_GameObject.InvokeGracefully(gameObject);
                            completeCallBack.InvokeGracefully(targetPositions[i]);

                            // Destroy takes effect at the end of the frame, so break is what stops
                            // the loop from matching a second nearby target in the meantime.
                            ClearClone();
                            Destroy(this);
                            break;
                        }
                    }
                }
            }

            private GameObject CreateClone(Vector3 targetPosition)
            {
                GameObject clone;
                // Instantiate copies the whole object, this component included, so the copy's drag
                // component and collider are stripped below to keep it from reacting to the mouse.
                clone = Instantiate(gameObject, targetPosition, transform.rotation);
                // Parent and local scale are matched to the original; setting parent keeps the
                // world position given to Instantiate.
                clone.transform.parent = gameObject.transform.parent;
                clone.transform.localScale = gameObject.transform.localScale;
                if (targetEulerAngles != new Vector3(-999, -999, -999))
                {
                    clone.transform.localEulerAngles = targetEulerAngles;
                }

                clone.transform.ExecuteWithChildren(x =>
                {
                    var render = x.GetComponent<Renderer>();
                    if (render)
                    {
                        // Reading materials gives the renderer its own material instances, so the
                        // tint changes only this copy.
                        render.materials.ForEach(m =>
                        {
                            m.shader = Shader.Find("Transparent/Diffuse");
                            m.color = new Color(1f, 0f, 0f, colorAlpha);
                        });
                    }
                    if (x.GetComponent<DragAndDrop_OneToMore>()) Destroy(x.GetComponent<DragAndDrop_OneToMore>());

                    if (x.GetComponent<Collider>()) Destroy(x.GetComponent<Collider>());


                    // noCopy is empty unless the entry point was given components to leave out.
                    for (int i = 0, length = noCopy.Length; i < length; i++)
                    {
                        if (x.GetComponent(noCopy[i].GetType()))
                        {
                            Destroy(x.GetComponent(noCopy[i].GetType()));
                        }
                    }
                });
                return clone;
            }

            private void ClearClone()
            {
                for (int i = 0, length = cloneList.Count; i < length; i++)
                {
                    // A copy destroyed elsewhere compares equal to null in Unity and is skipped.
                    if (cloneList[i])
                    {
                        Destroy(cloneList[i]);
                    }
                }
                cloneList.Clear();
            }

            /// <summary>
            /// Clearing on disable and on destroy keeps the copies from outliving or lingering past
            /// the active component.
            /// </summary>
            private void OnDisable()
            {
                ClearClone();
            }

            private void OnDestroy()
            {
                ClearClone();
            }
        }
        /// <summary>
        /// Plain class shared by all the objects of one many-to-many drag; its list holds the
        /// targets that are still free.
        /// </summary>
        private sealed class DragAndDrop_MoreToMore
        {
            List<Vector3> targetPositionList = new List<Vector3>();
            List<DragAndDrop_OneToMore> dragAndDrops = new List<DragAndDrop_OneToMore>();

            internal void StartDrag(Camera _dragCamera, GameObject[] gos, Vector3[] targetPos, float dis, Action<string> completeAction)
            {
                // AddRange copies the positions, so removing reached targets never alters the
                // array each component was given.
                targetPositionList.AddRange(targetPos);

                for (int i = 0, length = gos.Length; i < length; i++)
                {
                    // dragAndDrops[i] belongs to gos[i], and the second loop relies on that index
                    // match.
                    dragAndDrops.Add(gos[i].GetOrAddComponent<DragAndDrop_OneToMore>());
                }

                for (int i = 0, length = gos.Length; i < length; i++)
                {
                    // For example, four targets give every copy an alpha of 0.3 / 4 = 0.075.
                    dragAndDrops[i].SetColor(targetPositionList.Count);
                    dragAndDrops[i].StartDrag(_dragCamera, targetPos, dis, (Vector3 x) => { OnComplete(x); }, completeAction);
                }
            }

            private void OnComplete(Vector3 targetPosition)
            {
                // List lookup uses Vector3's exact equality, which matches here because the
                // component reports the very value it was given; with duplicate targets only the
                // first equal entry is removed.
                if (targetPositionList.Contains(targetPosition))
                {
                    targetPositionList.Remove(targetPosition);
                }
                for (int i = 0, length = dragAndDrops.Count; i < length; i++)
                {
                    // Components from earlier landings are already destroyed and fail Unity's null
                    // check; the rest refresh their alpha and rebuild copies over the remaining
                    // targets.
                    if (dragAndDrops[i])
                    {
                        dragAndDrops[i].SetColor(targetPositionList.Count);
                        dragAndDrops[i].CreateClone(targetPositionList.ToArray());
                    }
                }
            }
        }
    }
}
