/*
 * Fades a full-screen black image in and out over the main screen-space overlay canvas, creating
 * it on first use. Showing scales it to one, moves it to the top and tweens its colour to black.
 * Hiding tweens the colour back and then scales it to zero so it no longer covers the screen.
 */
using GarreBex.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 黑色遮罩类
/// </summary>
public class BlackMask : MonoBehaviour
{
    public static BlackMask Instance { get; private set; }

    private static BlackMask InitMask()
    { 
        // Starts at zero scale with a RemoveAlpha colour, so it stays invisible until a Show call;
        // anchors from 0 to 1 stretch it over the canvas.
        var go = new GameObject(typeof(BlackMask).FullName, new Type[] { typeof(Image), typeof(BlackMask) });
        go.transform.SetParent(GetMainCanvas.transform);
        go.transform.localPosition = UnityEngine.Vector3.zero;
        go.transform.localEulerAngles = UnityEngine.Vector3.zero;
        go.transform.localScale = Vector3.zero;
        var rt = go.transform as RectTransform;
        rt.sizeDelta = new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height);
        rt.anchorMin = UnityEngine.Vector2.zero;
        rt.anchorMax = UnityEngine.Vector2.one;
        var img = go.GetComponent<Image>();
        img.color = UnityEngine.Color.black.RemoveAlpha();
        go.hideFlags = HideFlags.HideInHierarchy;
        return Instance = go.GetComponent<BlackMask>();
    }

    public static Canvas GetMainCanvas
    {
        get
        {
            // Picks the first root canvas in ScreenSpaceOverlay mode; the result is null if there
            // is none.
            return Array.Find(UnityEngine.Object.FindObjectsOfType<Canvas>(), x => x.renderMode == RenderMode.ScreenSpaceOverlay &&
            x.rootCanvas == x);
        }
    }

    /// <summary>
    /// 显示黑色遮罩
    /// </summary>
    public static void ShowMask(Action onShowComplete)
    {
        if (Instance == null)
        {
            Instance = InitMask();
        }
        Instance.transform.localScale = Vector3.one;
        // The last sibling is drawn above the canvas's other children, so the mask covers existing
        // UI.
        Instance.transform.SetAsLastSibling();
        UGUITween.DoColor(
        Instance.GetComponent<Graphic>(),
        Color.black,
        1,
        onShowComplete);
    }


    /// <summary>
    /// 隐藏黑色遮罩
    /// </summary>
    public static void HideMask(Action onHideComplete = null)
    {
        // Uses Instance without creating it, so a Show call must come first.
        UGUITween.DoColor(
        Instance.GetComponent<Graphic>(),
        Color.black.RemoveAlpha(),
        1,
        () =>
        {
            Instance.transform.localScale = Vector3.zero;
            onHideComplete.InvokeGracefully();
        });
    }

    /// <summary>
    /// 立即显示黑色遮罩
    /// </summary>
    public static void ShowMaskImmediately()
    {
        if (Instance == null)
        {
            Instance = InitMask();
        }
        Instance.transform.localScale = Vector3.one;
        // Skips the tween and sets alpha straight to 1.
        Instance.GetComponent<Graphic>().color = Instance.GetComponent<Graphic>().color.AddAlpha(1);
    }
}
