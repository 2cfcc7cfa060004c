/*
 * Moves keyboard focus to a neighbouring InputField when Tab is pressed in a focused field, and
 * backwards with Shift. OnEnable picks the mode: an InputField on this object means Current,
 * otherwise one among its children means Child, and with neither the component removes itself.
 * Update then scans this transform's siblings outward from its own index and selects the first
 * active match through the EventSystem cached on enable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GarreBex.Unity.UI.Events
{
    /// <summary>
    /// 作为Input的附件,用于按下tab时切换到下一个Input
    /// </summary>
    public class InputNavigator : MonoBehaviour
    {
        /// <summary>
        /// 查找下一个Inputfield的方法
        /// </summary>
        public enum SearchMethod
        {
            /// <summary>
            /// 直接查找当前对象的相邻对象,视当前对象为inputfield,相邻类型会是InputField,GameObject
            /// </summary>
            Current,
            /// <summary>
            /// 查找当前对象相邻对象的子节点,视当前对象为非inputfield,相邻类型会是InputField,GameObject
            /// </summary>
            Child
        }

        EventSystem system;
        InputField inputField;
        /// <summary>
        /// Defaults to Current, the enum's first value; only OnEnable switches it to Child.
        /// </summary>
        SearchMethod searchMethod;
        void OnEnable()
        {
            system = EventSystem.current;
            inputField = GetComponent<InputField>();
            if (!inputField)
            {
                searchMethod = SearchMethod.Child;
                inputField = GetComponentInChildren<InputField>();
                if (!inputField)
                {
                    // Neither this object nor its children carry an InputField, so there is
                    // nothing to watch.
                    Destroy(this);
                    Debug.Log(nameof(InputNavigator) + "is used for InputField node or InputField's parent node");
                }
            }
        }

        void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Tab)) return;
            // Only the watched field's own focus counts; in Child mode that is the first
            // InputField found beneath this object.
            if (!inputField.isFocused) return;

            Selectable targetSelectable = null;

            var isShiftDown = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);

            switch (searchMethod)
            {
                case SearchMethod.Current:
                    Transform[] transforms = transform.parent.GetChildren();
                    // Position of this object among its parent's children; the scan starts next to
                    // it.
                    int index =System.Array.FindIndex(transforms, (x) => { return x == transform; });
                    if (isShiftDown)
                    {
                        // The scan stops at the first or last sibling with no wrap-around, so Tab
                        // on the last field does nothing.
                        for (int i = index - 1; i > -1; i--)
                        {
                            InputField inputField = transforms[i].GetComponent<InputField>();
                            // Only the sibling's own active flag is checked, and in Current mode
                            // the InputField must sit on the sibling itself.
                            if (inputField && transforms[i].gameObject.activeSelf)
                            {
                                targetSelectable = inputField;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = index + 1; i < transforms.Length; i++)
                        {
                            InputField inputField = transforms[i].GetComponent<InputField>();
                            if (inputField && transforms[i].gameObject.activeSelf)
                            {
                                targetSelectable = inputField;
                                break;
                            }
                        }
                    }

                    break;
                case SearchMethod.Child:

                    transforms = transform.parent.GetChildren();
                    index = System.Array.FindIndex(transforms, (x) => { return x == transform; });
                    if (isShiftDown)
                    {
                        for (int i = index - 1; i > -1; i--)
                        {
                            // Child mode accepts an InputField anywhere beneath the sibling, not
                            // just on the sibling.
                            InputField inputField = transforms[i].GetComponentInChildren<InputField>();
                            if (inputField && transforms[i].gameObject.activeSelf)
                            {
                                targetSelectable = inputField;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = index + 1; i < transforms.Length; i++)
                        {
                            InputField inputField = transforms[i].GetComponentInChildren<InputField>();
                            if (inputField && transforms[i].gameObject.activeSelf)
                            {
                                targetSelectable = inputField;
                                break;
                            }
                        }
                    }
                    break;
            }

            if (targetSelectable)
            {
                // Passing event data lets the old selection receive a deselect and the new one a
                // select.
                system.SetSelectedGameObject(targetSelectable.gameObject, new BaseEventData(system));
            }
        }
    }
}
