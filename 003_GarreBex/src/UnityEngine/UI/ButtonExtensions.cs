/*
 * Fluent helpers for uGUI Button: sprite and colour setters, navigation, click listeners, and
 * lookups of the button's Image and Text. Most first pass the button or array to
 * ButtonExtensionsAuxiliary, which forwards it to CommonExceptionHelper.CheckArgumentNull with a
 * label such as "ButtonExtensions.SetPressed". The sprite setters return the button, so SetSprites
 * can chain them. The listener helpers wrap the caller's delegate in a new lambda that hands it
 * the button or its child Text.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using GarreBex.CSharp;

namespace UnityEngine.UI
{
    public static class ButtonExtensions
    {
        /// <summary>
        /// 设置Normal的状态显示
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="sprite"></param>
        /// <returns></returns>
        public static Button SetNormal(this Button btn, Sprite sprite)
        {
            ButtonExtensionsAuxiliary.CheckArgumentNull(btn, "SetNormal");
            // The normal look is the Image's own sprite, because SpriteState holds only the
            // highlighted, pressed and disabled sprites.
            btn.image.sprite = sprite;
            return btn;
        }
        /// <summary>
        /// 设置Highlighted的显示
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="sprite"></param>
        /// <returns></returns>
        public static Button SetHighlighted(this Button btn, Sprite sprite)
        {
            ButtonExtensionsAuxiliary.CheckArgumentNull(btn, "SetHighlighted");
            // SpriteState is a struct returned by value, so it is copied, edited and assigned
            // back; editing btn.spriteState in place would not compile.
            SpriteState spriteState = btn.spriteState;
            spriteState.highlightedSprite = sprite;
            btn.spriteState = spriteState;
            return btn;
        }
        /// <summary>
        /// 设置Pressed的显示
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="sprite"></param>
        /// <returns></returns>
        public static Button SetPressed(this Button btn, Sprite sprite)
        {
            ButtonExtensionsAuxiliary.CheckArgumentNull(btn, "SetPressed");
            SpriteState spriteState = btn.spriteState;
            spriteState.pressedSprite = sprite;
            btn.spriteState = spriteState;
            return btn;
        }
        /// <summary>
        /// 设置Disabled的显示
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="sprite"></param>
        /// <returns></returns>
        public static Button SetDisabled(this Button btn, Sprite sprite)
        {
            ButtonExtensionsAuxiliary.CheckArgumentNull(btn, "SetDisabled");
            SpriteState spriteState = btn.spriteState;
            spriteState.disabledSprite = sprite;
            btn.spriteState = spriteState;
            return btn;
        }
        /// <summary>
        /// 设置各种状态下的显示
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="normal"></param>
        /// <param name="highlighted"></param>
        /// <param name="pressed"></param>
        /// <param name="disabled"></param>
        /// <returns></returns>
        public static void SetSprites(this Button btn, Sprite normal, Sprite highlighted, Sprite pressed, Sprite disabled)
        {
            ButtonExtensionsAuxiliary.CheckArgumentNull(btn, "SetSprites");
            btn.SetNormal(normal).SetHighlighted(highlighted).SetPressed(pressed).SetDisabled(disabled);
        }
        /// <summary>
        /// 设置按钮导航模式
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="mode"></param>
        public static void SetNavigation(this Button btn, Navigation.Mode mode)
        {
            ButtonExtensionsAuxiliary.CheckArgumentNull(btn, "SetNavigation");
            // A fresh Navigation replaces the old one, so only mode is set and any selectOnUp,
            // Down, Left or Right targets the button had are dropped.
            Navigation navigation = new Navigation();
            navigation.mode = mode;
            btn.navigation = navigation;
        }
        /// <summary>
        /// 添加点击反馈
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="action"></param>
        public static void AddListener(this Button btn, Action<Button> action)
        {
            AddListenerInternal(btn, action);
        }
        public static void AddListener(this Button btn, Action<string> action)
        {
            // The Text is looked up and read on every click, so later text changes are seen.
            // RemoveThenAddListener(Action<string>) instead reads the text once.
            AddListenerInternal(btn, x => action(x.GetComponentInFirstChildren<Text>(true).text));
        }
        public static void AddListener(this Button btn, Action action)
        {
            AddListenerInternal(btn, x => action());
        }
        static void AddListenerInternal(this Button btn, Action<Button> action)
        {
            ButtonExtensionsAuxiliary.CheckArgumentNull(btn,"AddListenerInternal");
            // A null action adds nothing and leaves the button's listeners as they were.
            if (action == null)
                return;
            // The delegate is wrapped in a new lambda, so onClick.RemoveListener with the caller's
            // action cannot find it; RemoveAllListeners clears it.
            btn.onClick.AddListener(() => action(btn));
        }
        /// <summary>
        /// 统一设置按钮点击事件
        /// </summary>
        /// <param name="btns"></param>
        /// <param name="action"></param>
        public static void AddListeners(this Button[] btns, Action<Button> action)
        {
            ButtonExtensionsAuxiliary.CheckArgumentNull(btns,"AddListeners");
            for (int i = 0; i < btns.Length; i++)
            {
                // Copying to a local gives each lambda its own button. If the lambdas captured i
                // instead, every listener would read btns[i] with i at its final value, past the
                // end of the array.
                Button btn = btns[i];    //取消迭代器
                btn.onClick.AddListener(() => action(btn));
            }
        }
        public static void AddListeners(this Button[] btns, Action<Text> action)
        {
            ButtonExtensionsAuxiliary.CheckArgumentNull(btns, "AddListeners");
            for (int i = 0; i < btns.Length; i++)
            {
                Button btn = btns[i];    //取消迭代器
                // GetComponentInChildren(true) checks the button's own object first, includes
                // inactive children and runs on each click; the first Text found is passed.
                btn.onClick.AddListener(() => action(btn.GetComponentInChildren<Text>(true)));
            }
        }
        public static void AddListeners(this Button[] btns, Action<string> action)
        {
            ButtonExtensionsAuxiliary.CheckArgumentNull(btns, "AddListeners");
            for (int i = 0; i < btns.Length; i++)
            {
                Button btn = btns[i];    //取消迭代器
                btn.onClick.AddListener(() => action(btn.GetComponentInChildren<Text>(true).text));
            }
        }
        /// <summary>
        /// 移除所有的点击事件
        /// </summary>
        /// <param name="btn"></param>
        public static void RemoveAllListeners(this Button btn)
        {
            ButtonExtensionsAuxiliary.CheckArgumentNull(btn,"RemoveAllListeners");
            btn.onClick.RemoveAllListeners();
        }
        /// <summary>
        /// 先移除所有的点击事件，再追加新事件
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="action"></param>
        public static void RemoveThenAddListener(this Button btn, Action action)
        {
            // RemoveAllListeners clears the listeners added from script; ones set up in the
            // Inspector stay.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(() => action.InvokeGracefully());
        }
        public static void RemoveThenAddListener(this Button btn, Action<string> action)
        {
            btn.onClick.RemoveAllListeners();
            // The text is read once here, so the callback gets the label as it was at registration
            // even if it changes later.
            string temp = btn.GetComponentInChildren<Text>(true).text;
            btn.onClick.AddListener(() => action.InvokeGracefully(temp));
        }
        /// <summary>
        /// 设置按钮颜色
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="normalColor"></param>
        public static void SetColors(this Button btn, Color normalColor)
        {
            // The states that are not passed are taken from the current ColorBlock, so
            // SetColors(Color.red) changes only normalColor. Every overload ends in the
            // four-colour one.
            btn.SetColors(normalColor, btn.colors.highlightedColor, btn.colors.pressedColor, btn.colors.disabledColor);
        }
        /// <summary>
        /// 设置按钮颜色
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="normalColor"></param>
        /// <param name="highlightedColor"></param>
        public static void SetColors(this Button btn, Color normalColor, Color highlightedColor)
        {
            btn.SetColors(normalColor, highlightedColor, btn.colors.pressedColor, btn.colors.disabledColor);
        }
        /// <summary>
        /// 设置按钮颜色
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="normalColor"></param>
        /// <param name="highlightedColor"></param>
        /// <param name="pressedColor"></param>
        public static void SetColors(this Button btn, Color normalColor, Color highlightedColor, Color pressedColor)
        {
            btn.SetColors(normalColor, highlightedColor, pressedColor, btn.colors.disabledColor);
        }
        /// <summary>
        /// 设置按钮颜色
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="normalColor"></param>
        /// <param name="highlightedColor"></param>
        /// <param name="pressedColor"></param>
        /// <param name="disabledColor"></param>
        public static void SetColors(this Button btn, Color normalColor, Color highlightedColor, Color pressedColor, Color disabledColor)
        {
            ButtonExtensionsAuxiliary.CheckArgumentNull(btn, "SetColors");
            // Starts from the button's colours, so fadeDuration and the other states are kept;
            // colorMultiplier is set to 1.
            ColorBlock colorBlock = btn.colors;
            colorBlock.normalColor = normalColor;
            colorBlock.highlightedColor = highlightedColor;
            colorBlock.pressedColor = pressedColor;
            colorBlock.disabledColor = disabledColor;
            colorBlock.colorMultiplier = 1;
            btn.colors = colorBlock;
        }
        /// <summary>
        /// 设置按钮 image 的颜色
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="color"></param>
        public static void SetImageColor(this Button btn, Color color)
        {
            ButtonExtensionsAuxiliary.CheckArgumentNull(btn, "SetImageColor");
            // This is the Image on the button's own GameObject, which need not be btn.image, the
            // target graphic that SetNormal writes to.
            btn.GetComponent<Image>().color = color;
        }
        /// <summary>
        /// 获得Image组件
        /// </summary>
        /// <param name="btn"></param>
        /// <returns></returns>
        public static Image GetImage(this Button btn)
        {
            ButtonExtensionsAuxiliary.CheckArgumentNull(btn, "GetImage");
            return btn.GetComponent<Image>();
        }
        /// <summary>
        /// 获得Text组件
        /// </summary>
        /// <param name="btn"></param>
        /// <returns></returns>
        public static Text GetText(this Button btn)
        {
            ButtonExtensionsAuxiliary.CheckArgumentNull(btn, "GetText");
            // Returns the first Text on the button or its children, inactive ones included, or
            // null when there is none.
            return btn.GetComponentInChildren<Text>(true);
        }
    }
    static class ButtonExtensionsAuxiliary
    {
        public static void CheckArgumentNull(Button btn, string methodName)
        {
            // The label is built from the ButtonExtensions type name, so it names the public
            // method rather than this helper.
            CommonExceptionHelper.CheckArgumentNull(btn, typeof(ButtonExtensions).Name + "." + methodName, "btn");
        }
        public static void CheckArgumentNull(Button[] btns, string methodName)
        {
            CommonExceptionHelper.CheckArgumentNull(btns, typeof(ButtonExtensions).Name + "." + methodName, "btns");
        }
    }
}
