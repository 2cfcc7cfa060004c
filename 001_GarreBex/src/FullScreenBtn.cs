/*
 * Toggles between fullscreen at the monitor's current resolution and a window of the size recorded
 * at Awake, from a click or the F key.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FullScreenBtn : BaseBtn
{
    private int srcWidth;
    private int srcHeight;

    protected override void OnAwake()
    {
        srcWidth = Screen.width;
        srcHeight = Screen.height;
    }

    protected override void OnBtnClick()
    {
        SetFullScreen();
    }

    public void SetFullScreen()
    {
        InputField[] fields = FindObjectsOfType<InputField>();

        // Ignores the toggle while any InputField has focus, so typing F into a field does not
        // switch modes.
        if (Array.Exists(fields, x => x.isFocused == true))
        {
            return;
        }

        if (Screen.fullScreen)
        {
            Screen.SetResolution(srcWidth, srcHeight, false);
        }
        else
        {
            Screen.SetResolution(Screen.currentResolution.width,
                            Screen.currentResolution.height, true);
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.F))
        {
            SetFullScreen();
        }
    }
}
