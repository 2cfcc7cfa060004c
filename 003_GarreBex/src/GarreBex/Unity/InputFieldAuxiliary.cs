/*
 * Holds one submit callback on a shared component and calls it on the frame Enter or keypad Enter
 * is pressed, whatever has focus. Registering replaces any earlier callback instead of adding to
 * it, and unregistering clears it.
 */
using System;
using UnityEngine;

namespace GarreBex.Unity
{
    public class InputFieldAuxiliary : MonoBehaviour
    {
        #region Unity

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
            {
                onSubmit.InvokeGracefully();
            }
        }

        #endregion

        #region Static

        public static void RegisterSubmitEvent(Action onSubmit)
        {
            InputFieldAuxiliary script = Unity3DUtility.GetOrAddComponent<InputFieldAuxiliary>();
            script.onSubmit = onSubmit;
        }

        public static void UnregisterSubmitEvent()
        {
            // Creates the component if it does not yet exist, only to clear its callback.
            InputFieldAuxiliary script = Unity3DUtility.GetOrAddComponent<InputFieldAuxiliary>();
            script.onSubmit = null;
        }
        #endregion

        #region Data

        private Action onSubmit;

        #endregion
    }
}
