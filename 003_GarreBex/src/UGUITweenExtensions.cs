/*
 * Extension methods that let uGUI RectTransform, Graphic, GameObject and Text objects start tweens
 * with instance syntax. Each one forwards its arguments to the matching static method of UGUITween
 * and returns the UGUITween.Tween, or array of tweens, that it produces. Most Do methods have a
 * ForceDo twin with the same parameters that calls UGUITween's ForceDo counterpart instead.
 * Overloads that omit a source value usually leave the starting value to UGUITween. The exceptions
 * are DoSize and the Graphic[] DoColor, which read the current state here before forwarding.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using GarreBex.Unity;

/// <summary>
/// The class is static and non-generic, and every method marks its first parameter with this, so
/// each method can be called as an instance method on that parameter's type; no fields are kept.
/// </summary>
public static class UGUITweenExtensions
{
    /// <summary>
    /// Explicit-start move: the caller supplies both anchored positions, so the starting point is
    /// not left for UGUITween to choose.
    /// </summary>
    public static UGUITween.Tween DoMove(this RectTransform rectTransform, Vector3 srcAnchoredPosition, Vector3 desAnchoredPostion, float time, Action onComplete)
    {
        return UGUITween.DoMove(rectTransform, srcAnchoredPosition, desAnchoredPostion, time, onComplete);
    }

    public static UGUITween.Tween ForceDoMove(this RectTransform rectTransform, Vector3 srcAnchoredPosition, Vector3 desAnchoredPostion, float time, Action onComplete)
    {
        return UGUITween.ForceDoMove(rectTransform, srcAnchoredPosition, desAnchoredPostion, time, onComplete);
    }

    /// <summary>
    /// Destination-only move: UGUITween receives no start value and decides where the move begins.
    /// </summary>
    public static UGUITween.Tween DoMove(this RectTransform rectTransform, Vector3 desAnchoredPostion, float time, Action onComplete)
    {
        return UGUITween.DoMove(rectTransform, desAnchoredPostion, time, onComplete);
    }

    public static UGUITween.Tween ForceDoMove(this RectTransform rectTransform, Vector3 desAnchoredPostion, float time, Action onComplete)
    {
        return UGUITween.ForceDoMove(rectTransform, desAnchoredPostion, time, onComplete);
    }

    /// <summary>
    /// Euler-angle rotation with a caller-supplied start; the Vector3 angles go to UGUITween
    /// unchanged, with no conversion to quaternions here.
    /// </summary>
    public static UGUITween.Tween DoAngle(this RectTransform rectTransform, Vector3 srcLocalEulerAngle, Vector3 desLocalEulerAngle, float time, Action onComplete)
    {
        return UGUITween.DoAngle(rectTransform, srcLocalEulerAngle, desLocalEulerAngle, time, onComplete);
    }

    public static UGUITween.Tween ForceDoAngle(this RectTransform rectTransform, Vector3 srcLocalEulerAngle, Vector3 desLocalEulerAngle, float time, Action onComplete)
    {
        return UGUITween.ForceDoAngle(rectTransform, srcLocalEulerAngle, desLocalEulerAngle, time, onComplete);
    }

    public static UGUITween.Tween DoAngle(this RectTransform rectTransform, Vector3 desLocalEulerAngle, float time, Action onComplete)
    {
        return UGUITween.DoAngle(rectTransform, desLocalEulerAngle, time, onComplete);
    }

    public static UGUITween.Tween ForceDoAngle(this RectTransform rectTransform, Vector3 desLocalEulerAngle, float time, Action onComplete)
    {
        return UGUITween.ForceDoAngle(rectTransform, desLocalEulerAngle, time, onComplete);
    }

    /// <summary>
    /// These Quaternion overloads share the DoAngle and ForceDoAngle names with the Euler ones, so
    /// C# chooses the UGUITween method by argument type: a Vector3 argument selects the Euler path
    /// and a Quaternion selects this one.
    /// </summary>
    public static UGUITween.Tween DoAngle(this RectTransform rectTransform, Quaternion srcLocalRotation, Quaternion desLocalRotation, float time, Action onComplete)
    {
        return UGUITween.DoAngle(rectTransform, srcLocalRotation, desLocalRotation, time, onComplete);
    }

    public static UGUITween.Tween ForceDoAngle(this RectTransform rectTransform, Quaternion srcLocalRotation, Quaternion desLocalRotation, float time, Action onComplete)
    {
        return UGUITween.ForceDoAngle(rectTransform, srcLocalRotation, desLocalRotation, time, onComplete);
    }

    public static UGUITween.Tween DoAngle(this RectTransform rectTransform, Quaternion desLocalRotation, float time, Action onComplete)
    {
        return UGUITween.DoAngle(rectTransform, desLocalRotation, time, onComplete);
    }

    public static UGUITween.Tween ForceDoAngle(this RectTransform rectTransform, Quaternion desLocalRotation, float time, Action onComplete)
    {
        return UGUITween.ForceDoAngle(rectTransform, desLocalRotation, time, onComplete);
    }

    /// <summary>
    /// Scale tween between two local scales given by the caller; the destination-only form below
    /// lets UGUITween pick the start.
    /// </summary>
    public static UGUITween.Tween DoScale(this RectTransform rectTransform, Vector3 srcLocalScale, Vector3 desLocalScale, float time, Action onComplete)
    {
        return UGUITween.DoScale(rectTransform, srcLocalScale, desLocalScale, time, onComplete);
    }

    public static UGUITween.Tween ForceDoScale(this RectTransform rectTransform, Vector3 srcLocalScale, Vector3 desLocalScale, float time, Action onComplete)
    {
        return UGUITween.ForceDoScale(rectTransform, srcLocalScale, desLocalScale, time, onComplete);
    }

    public static UGUITween.Tween DoScale(this RectTransform rectTransform, Vector3 desLocalScale, float time, Action onComplete)
    {
        return UGUITween.DoScale(rectTransform, desLocalScale, time, onComplete);
    }

    public static UGUITween.Tween ForceDoScale(this RectTransform rectTransform, Vector3 desLocalScale, float time, Action onComplete)
    {
        return UGUITween.ForceDoScale(rectTransform, desLocalScale, time, onComplete);
    }

    public static UGUITween.Tween DoColor(this Graphic graphic, Color srcColor, Color desColor, float time, Action onComplete)
    {
        return UGUITween.DoColor(graphic, srcColor, desColor, time, onComplete);
    }

    /// <summary>
    /// Snapshots each graphic's current color with Array.ConvertAll, keeping the order of graphics,
    /// and uses those as the start colors. For example, two graphics at white and red tweened
    /// toward black pass srcColors {white, red}. Every element of graphics is dereferenced here.
    /// </summary>
    public static UGUITween.Tween[] DoColor(this Graphic[] graphics, Color[] desColors, float time, Action onComplete)
    {
        var srcColors = Array.ConvertAll(graphics, x => x.color);
        return UGUITween.DoColor(graphics, srcColors, desColors, time, onComplete);
    }

    public static UGUITween.Tween[] DoColor(this Graphic[] graphics, Color[] srcColors, Color[] desColors, float time, Action onComplete)
    {
        return UGUITween.DoColor(graphics, srcColors, desColors, time, onComplete);
    }

    public static UGUITween.Tween ForceDoColor(this Graphic graphic, Color srcColor, Color desColor, float time, Action onComplete)
    {
        return UGUITween.ForceDoColor(graphic, srcColor, desColor, time, onComplete);
    }

    public static UGUITween.Tween DoColor(this Graphic graphic, Color desColor, float time, Action onComplete)
    {
        return UGUITween.DoColor(graphic, desColor, time, onComplete);
    }

    public static UGUITween.Tween ForceDoColor(this Graphic graphic, Color desColor, float time, Action onComplete)
    {
        return UGUITween.ForceDoColor(graphic, desColor, time, onComplete);
    }

    /// <summary>
    /// Only this single-Graphic DoFade gives onComplete a null default, so it can be called with
    /// just a target alpha and a time.
    /// </summary>
    public static UGUITween.Tween DoFade(this Graphic graphic, float desAlpha, float time, Action onComplete = null)
    {
        return UGUITween.DoFade(graphic, desAlpha, time, onComplete);
    }

    public static UGUITween.Tween ForceDoFade(this Graphic graphic, float desAlpha, float time, Action onComplete)
    {
        return UGUITween.ForceDoFade(graphic, desAlpha, time, onComplete);
    }

    public static UGUITween.Tween DoFade(this Graphic graphic, float srcAlpha, float desAlpha, float time, Action onComplete)
    {
        return UGUITween.DoFade(graphic, srcAlpha, desAlpha, time, onComplete);
    }

    public static UGUITween.Tween ForceDoFade(this Graphic graphic, float srcAlpha, float desAlpha, float time, Action onComplete)
    {
        return UGUITween.ForceDoFade(graphic, srcAlpha, desAlpha, time, onComplete);
    }

    /// <summary>
    /// Fades every graphic to the same alpha, but attaches onComplete only to the tween of element
    /// 0 and gives the rest null, so the callback reaches UGUITween once rather than once per
    /// graphic. The array must hold at least one element because index 0 is read before the loop,
    /// which starts at 1 so that element 0 is not tweened twice. Result index i matches graphics
    /// index i.
    /// </summary>
    public static UGUITween.Tween[] DoFade(this Graphic[] graphics, float desAlpha, float time, Action onComplete)
    {
        var list = new UGUITween.Tween[graphics.Length];

        list[0] = DoFade(graphics[0], desAlpha, time, onComplete);
            
        for (int i = 1; i < graphics.Length; i++)
        {
            list[i] = DoFade(graphics[i], desAlpha, time, null);
        }

        return list;
    }

    /// <summary>
    /// Collects Graphic components from go and its children with GetComponentsInChildren, which
    /// skips inactive GameObjects by default, then uses the array overload. The hierarchy therefore
    /// needs at least one active Graphic.
    /// </summary>
    public static UGUITween.Tween[] DoFade(this GameObject go, float desAlpha, float time, Action onComplete)
    {
        return DoFade(go.GetComponentsInChildren<Graphic>(), desAlpha, time, onComplete);
    }

    /// <summary>
    /// The RectTransform fade overloads forward the transform itself. Which graphics under it are
    /// faded is decided inside UGUITween.
    /// </summary>
    public static UGUITween.Tween DoFade(this RectTransform rectTransform, float desAplha, float time, Action onComplete)
    {
        return UGUITween.DoFade(rectTransform, desAplha, time, onComplete);
    }

    public static UGUITween.Tween DoFade(this RectTransform rectTransform, float srcAlpha, float desAplha, float time, Action onComplete)
    {
        return UGUITween.DoFade(rectTransform, srcAlpha, desAplha, time, onComplete);
    }

    public static UGUITween.Tween ForceDoFade(this RectTransform rectTransform, float desAplha, float time, Action onComplete)
    {
        return UGUITween.ForceDoFade(rectTransform, desAplha, time, onComplete);
    }

    public static UGUITween.Tween ForceDoFade(this RectTransform rectTransform, float srcAlpha, float desAplha, float time, Action onComplete)
    {
        return UGUITween.ForceDoFade(rectTransform, srcAlpha, desAplha, time, onComplete);
    }

    public static UGUITween.Tween DoSize(this RectTransform rectTransform, Vector2 srcSize, Vector2 desSize, float time, Action onComplete)
    {
        return UGUITween.DoSize(rectTransform, srcSize, desSize, time, onComplete);
    }

    /// <summary>
    /// Uses rect.size, the rectangle's current width and height, as the start. For example, a
    /// 100x50 rect tweened to (200, 50) forwards src (100, 50) and dest (200, 50).
    /// </summary>
    public static UGUITween.Tween DoSize(this RectTransform rectTransform, Vector2 desSize, float time, Action onComplete)
    {
        return UGUITween.DoSize(rectTransform, rectTransform.rect.size, desSize, time, onComplete);
    }

    public static UGUITween.Tween ForceDoSize(this RectTransform rectTransform, Vector2 srcSize, Vector2 desSize, float time, Action onComplete)
    {
        return UGUITween.ForceDoSize(rectTransform, srcSize, desSize, time, onComplete);
    }

    /// <summary>
    /// Forwards to UGUITween.DoTextClear. Here forcing is a flag that defaults to true, whereas the
    /// other methods choose it by calling Do or ForceDo.
    /// </summary>
    public static UGUITween.Tween DoClear(this Text text, float time, Action onComplete = null, bool force = true)
    {
        return UGUITween.DoTextClear(text, time, onComplete, force);
    }
}
