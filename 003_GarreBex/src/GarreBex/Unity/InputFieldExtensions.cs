/*
 * Extension methods for InputField: two replace its script-added value-changed or end-edit
 * listeners with a single new one, and one tests whether its text is empty. Each method checks for
 * a missing or destroyed field, logs that only when running in the editor, and otherwise returns
 * quietly.
 */
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;
namespace GarreBex.Unity
{
    public static class InputFieldExtensions
    {
        /// <summary>
        /// 先移出所有值变化事件，再添加值变化事件
        /// </summary>
        /// <param name="inputField"></param>
        /// <param name="onValueChanged"></param>
        public static void RemoveThenAddListener_ValueChanged(this InputField inputField, UnityAction<string> onValueChanged)
        {
            if (inputField == null)
            {
                if (Application.isEditor)
                    Debug.LogError(typeof(InputField).FullName + " is Null; Method: InputFieldExtensions.RemoveThenAddListener_ValueChanged");
                return;
            }
            // RemoveAllListeners clears only listeners added from script, so ones set up in the
            // Inspector still fire alongside the new one.
            inputField.onValueChanged.RemoveAllListeners();
            inputField.onValueChanged.AddListener(onValueChanged);
        }

        /// <summary>
        /// 先移出所有结束时值变化事件，再添加结束时值变化事件
        /// </summary>
        /// <param name="inputField"></param>
        /// <param name="onEndEdit"></param>
        public static void RemoveThenAddListener_EndEdit(this InputField inputField, UnityAction<string> onEndEdit)
        {
            if (inputField == null)
            {
                if (Application.isEditor)
                    Debug.LogError(typeof(InputField).FullName + " is Null; Method: InputFieldExtensions.RemoveThenAddListener_EndEdit");
                return;
            }
            inputField.onEndEdit.RemoveAllListeners();
            inputField.onEndEdit.AddListener(onEndEdit);
        }

        public static bool IsNullOrEmpty(this InputField inputField)
        {
            if (inputField == null)
            {
                if (Application.isEditor)
                    Debug.LogError(typeof(InputField).FullName + " is Null; Method: InputFieldExtensions.IsNullOrEmpty");
                // A missing field counts as not empty, so a caller checking for empty input will
                // not stop on it.
                return false;
            }
            return string.IsNullOrEmpty(inputField.text);
        }
    }
}
