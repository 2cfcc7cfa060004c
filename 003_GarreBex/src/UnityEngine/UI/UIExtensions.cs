/*
 * Small uGUI helpers. TextIndentEffect indents a Text with two full-width spaces. The extension
 * classes set a Graphic's alpha, switch Selectables' interactable flag or transition, read and
 * write anchored positions, start scale tweens through UGUITween and clone a RectTransform. The
 * Graphic and Selectable setters return the same object, so calls can be chained. The UIBehaviour
 * and RectTransform position helpers check for null through auxiliary classes that forward to
 * CommonExceptionHelper.CheckArgumentNull with a "Type.Method" label.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using GarreBex.Unity;

namespace UnityEngine.UI
{
    // 默认文本需要全角空格缩进
    public class TextIndentEffect : MonoBehaviour
    {
        void Awake()
        {
            var textComponent = GetComponent<Text>();
            // Awake adds the prefix once to the text from the scene. Later text should go through
            // ChangeText, which replaces the whole text and adds the prefix again.
            textComponent.text = "　　" + textComponent.text;
        }
        public void ChangeText(string value)
        {
            GetComponent<Text>().text = "　　" + value;
        }
    }

    public static class GraphicExtensions
    {
        /// <summary>
        /// alpha value:0-255
        /// </summary>
        /// <param name="graphic"></param>
        /// <param name="alpha"></param>
        /// <returns></returns>
        public static T SetColorAlpha255<T>(this T graphic, float alpha) where T : Graphic
        {
            // Scales 0-255 down to 0-1, so 51 gives 0.2. Neither method clamps the value.
            return SetColorAlpha01(graphic, alpha / 255f);
        }
        /// <summary>
        /// alpha value:0-1
        /// </summary>
        /// <param name="graphic"></param>
        /// <param name="alpha"></param>
        /// <returns></returns>
        public static T SetColorAlpha01<T>(this T graphic, float alpha) where T : Graphic
        {
            if (graphic == null)
            {
                throw new ArgumentNullException("Method: ColorAlpha has a null argument named graphic");
            }
            // Color is a struct, so it is copied, its alpha changed and the copy written back;
            // red, green and blue stay as they were.
            Color oldColor = graphic.color;
            oldColor.a = alpha;
            graphic.color = oldColor;

            return graphic;
        }
    }

    public static class SelectableExtensions
    {
        public static T EnableInteract<T>(this T selectable) where T : Selectable
        {
            selectable.interactable = true;
            return selectable;
        }
        public static T DisableInteract<T>(this T selectable) where T : Selectable
        {
            selectable.interactable = false;
            return selectable;
        }
        /// <summary>
        /// 清除状态切换效果，改用其他脚本自定义效果
        /// </summary>
        /// <param name="selectable"></param>
        public static T CancalAllTransitions<T>(this T selectable) where T : Selectable
        {
            // Only the transition mode changes. The stored colours, sprites and triggers are kept,
            // so setting the mode back brings them back.
            selectable.transition = Selectable.Transition.None;
            return selectable;
        }
    }

    public static class UIBehaviourExtensions
    {
        /// <summary>
        /// 获得UI游戏对象的位置信息
        /// </summary>
        /// <param name="uiBehaviour"></param>
        /// <returns></returns>
        public static Vector2 GetAnchoredPosition(this UIBehaviour uiBehaviour)
        {
            UIBehaviourExtensionsAuxiliary.CheckArgumentNull(uiBehaviour, "GetAnchoredPosition");
            // UI objects carry a RectTransform. When GetComponent finds none, the method throws
            // ArgumentException instead of returning a position.
            RectTransform rectTransform = uiBehaviour.GetComponent<RectTransform>();
            if (rectTransform == null)
                throw new ArgumentException(uiBehaviour.GetType().FullName + " is not inherit from " + typeof(UIBehaviour).FullName);
            return rectTransform.anchoredPosition;
        }
        /// <summary>
        /// 设置UI游戏对象位置信息
        /// </summary>
        /// <param name="uiBehaviour"></param>
        /// <param name="anchoredPosition"></param>
        /// <returns></returns>
        public static void SetAnchoredPosition(this UIBehaviour uiBehaviour, Vector2 anchoredPosition)
        {
            UIBehaviourExtensionsAuxiliary.CheckArgumentNull(uiBehaviour, "SetAnchoredPosition");
            RectTransform rectTransform = uiBehaviour.GetComponent<RectTransform>();
            if (rectTransform == null)
                throw new ArgumentException(uiBehaviour.GetType().FullName + " is not inherit from " + typeof(UIBehaviour).FullName);
            rectTransform.anchoredPosition = anchoredPosition;
        }
    }
    static class UIBehaviourExtensionsAuxiliary
    {
        public static void CheckArgumentNull(UnityEngine.EventSystems.UIBehaviour uiBehaviour, string methodName)
        {
            GarreBex.CSharp.CommonExceptionHelper.CheckArgumentNull(uiBehaviour, typeof(UIBehaviourExtensions).Name + "." + methodName, "uiBehaviour");
        }
    }

    public static class RectTransformExtensions
    {
        /// <summary>
        /// 关闭当前节点下的所有组件 交互属性
        /// </summary>
        /// <param name="rectTransform"></param>
        public static void DisableAllInteract(this RectTransform rectTransform)
        {
            // Walks this object and every descendant, inactive ones included, and sets
            // interactable on each directly; a CanvasGroup's interactable flag is left alone.
            Selectable[] selectables = rectTransform.GetComponentsInChildren<Selectable>(true);
            foreach (Selectable selectable in selectables)
            {
                selectable.interactable = false;
            }
        }
        /// <summary>
        /// 开启当前节点下的所有组件 交互属性
        /// </summary>
        /// <param name="rectTransform"></param>
        public static void EnableAllInteract(this RectTransform rectTransform)
        {
            // Every Selectable is set to true, including ones that were already disabled before
            // DisableAllInteract, so the pair does not restore earlier states.
            Selectable[] selectables = rectTransform.GetComponentsInChildren<Selectable>(true);
            foreach (Selectable selectable in selectables)
            {
                selectable.interactable = true;
            }
        }
        /// <summary>
        /// 获得UI游戏对象的位置信息
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <returns></returns>
        public static Vector2 GetAnchoredPosition(this RectTransform rectTransform)
        {
            RectTransformExtensionsAuxiliary.CheckArgumentNull(rectTransform, "GetAnchoredPosition");
            // Unlike the UIBehaviour overload, this reads the RectTransform directly, so there is
            // no missing-component case.
            return rectTransform.anchoredPosition;
        }
        /// <summary>
        /// 设置UI游戏对象位置信息
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <param name="anchoredPosition"></param>
        /// <returns></returns>
        public static void SetAnchoredPosition(this RectTransform rectTransform, Vector2 anchoredPosition)
        {
            RectTransformExtensionsAuxiliary.CheckArgumentNull(rectTransform, "SetAnchoredPosition");
            rectTransform.anchoredPosition = anchoredPosition;
        }

        /// <summary>
        /// 缩放动画 在调节尺寸大小的时候可用动画显示
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <param name="desLocalScale"></param>
        /// <param name="animeTime"></param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        public static UGUITween.Tween DoScale(this RectTransform rectTransform, Vector3 desLocalScale, float animeTime, Action onComplete)
        {
            // Returns the Tween from UGUITween.DoScale unchanged; the animation runs there.
            return UGUITween.DoScale(rectTransform, desLocalScale, animeTime, onComplete);
        }
        /// <summary>
        /// 强制缩放动画
        /// </summary>
        /// <param name="rectTransform"></param>
        /// <param name="desLocalScale"></param>
        /// <param name="animeTime"></param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        public static UGUITween.Tween ForceDoScale(this RectTransform rectTransform, Vector3 desLocalScale, float animeTime, Action onComplete)
        {
            return UGUITween.ForceDoScale(rectTransform, desLocalScale, animeTime, onComplete);
        }

        public static RectTransform Clone(this RectTransform rectTransform)
        {
            // A null transform gives null rather than an exception.
            if (rectTransform == null)
                return null;

            // The anchors and anchoredPosition are assigned after the offsets, so those stored
            // values end equal to the source's, whatever the offset writes changed.
            RectTransform clone = rectTransform.gameObject.Clone().GetRectTransform();
            clone.pivot = rectTransform.pivot;
            clone.sizeDelta = rectTransform.sizeDelta;
            clone.offsetMin = rectTransform.offsetMin;
            clone.offsetMax = rectTransform.offsetMax;
            clone.anchorMin = rectTransform.anchorMin;
            clone.anchorMax = rectTransform.anchorMax;
            clone.anchoredPosition = rectTransform.anchoredPosition;
            return clone;
        }
    }
    static class RectTransformExtensionsAuxiliary
    {
        public static void CheckArgumentNull(RectTransform rectTransform, string methodName)
        {
            GarreBex.CSharp.CommonExceptionHelper.CheckArgumentNull(rectTransform, typeof(RectTransformExtensions).Name + "." + methodName, "rectTransform");
        }
    }
}
