/*
 * Static helpers for uGUI work: converting a RectTransform to a GUI rectangle or a normalized
 * screen rectangle, estimating wrapped text size from glyph advances, resizing around the pivot,
 * pointer-over-UI checks, clock-hand rotation, hex colour parsing and full-screen switching.
 * CalculateNewSize measures each line through CalculateNewHeight, which gets its row count from
 * CalculateNewRow. SetFullScreen keeps the last windowed size in two static fields between calls.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GarreBex.Unity
{
    public static class UGUIUtility
    {
        /// <summary>
        /// ui矩形转为gui矩形
        /// </summary>
        public static Rect UGUIToGUIRect(Canvas canvas, RectTransform rectTransform)
        {
            Vector3 positionInScreen = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, rectTransform.position);
            float width = rectTransform.rect.width * canvas.scaleFactor;
            float height = rectTransform.rect.height * canvas.scaleFactor;
            Vector2 pivot = rectTransform.pivot;
            // GUI coordinates put y = 0 at the top, so screen y is flipped and the pivot offsets
            // move to the top-left corner; e.g. screen height 1080, point y 540, height 100, pivot
            // y 0.5 gives a top of 1080 - 540 - 50 = 490.
            return new Rect(positionInScreen.x - width * pivot.x, Screen.height - positionInScreen.y - height * (1 - pivot.y),
                width, height);
        }

        /// <summary>
        /// Windowed size remembered by SetFullScreen for leaving full screen; it stays zero until a
        /// call is made while windowed.
        /// </summary>
        static int srcWidth;

        static int srcHeight;

        public static Vector2 CalculateNewSize(Font tempFont, string text, int fontSize, float textWidth, float lineSpacing, ref float stringWidth)
        {
            if (string.IsNullOrEmpty(text))
            {
                return new Vector2(textWidth, CalculateNewHeight(tempFont, text, fontSize, textWidth, lineSpacing, ref stringWidth));
            }
            // Each line break starts a line measured on its own; every line's width is added onto
            // the caller's stringWidth, whereas the empty-text path overwrites it.
            var texts = text.Split(new string[] { "\n" }, StringSplitOptions.None);
            float height = 0;
            float temp = 0.0f;
            for (int i = 0, n = texts.Length; i < n; ++i)
            {
                height += CalculateNewHeight(tempFont, texts[i], fontSize, textWidth, lineSpacing, ref temp);
                stringWidth = stringWidth + temp;
            }
            return new Vector2(textWidth, height);
        }

        public static float CalculateNewHeight(Font tempFont, string text, int fontSize, float textWidth, float lineSpacing, ref float stringWidth)
        {
            int row = CalculateNewRow(tempFont, text, fontSize, textWidth, lineSpacing, ref stringWidth);
            // Each row takes lineSpacing + fontSize + 1, plus one more when there are fewer than
            // three rows; e.g. fontSize 20, lineSpacing 2 and two rows give 23 * 2 + 1 = 47.
            return (lineSpacing + fontSize + 1) * row + (row < 3 ? 1 : 0);
        }

        public static int CalculateNewRow(Font tempFont, string text, int fontSize, float textWidth, float lineSpacing, ref float stringWidth)
        {
            // Glyphs are requested into the font texture first so GetCharacterInfo can report
            // their advance at this size.
            tempFont.RequestCharactersInTexture(text, fontSize, FontStyle.Normal);
            CharacterInfo characterInfo;
            float total = 0f;
            if (!string.IsNullOrEmpty(text))
            {
                for (int i = 0, n = text.Length; i < n; ++i)
                {
                    tempFont.GetCharacterInfo(text[i], out characterInfo, fontSize);
                    total += characterInfo.advance;
                }
            }

            stringWidth = total;
            // Rows are the whole widths that fit plus one: a total of 250 in width 100 gives 3,
            // and an exact 200 also gives 3.
            return (int)(stringWidth / textWidth) + 1;
        }

        public static void SetRectTransformSize(RectTransform trans, Vector2 newSize)
        {
            Vector2 oldSize = trans.rect.size;
            Vector2 deltaSize = newSize - oldSize;
            // The size change is split by the pivot so the pivot keeps its place; pivot 0.5 and 20
            // wider moves offsetMin.x by -10 and offsetMax.x by +10.
            trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
            trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1f - trans.pivot.x), deltaSize.y * (1f - trans.pivot.y));
        }

        /// <summary>
        /// //是否在UGUI上
        /// </summary>
        public static bool IsPointerOverUGUI()
        {
            if (EventSystem.current)
            {
                // With an active touch, the first touch's fingerId is tested; otherwise the mouse
                // pointer is. Without an EventSystem the result is false.
                if (Input.touchSupported && Input.touchCount > 0)
                {
                    return EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
                }
                return EventSystem.current.IsPointerOverGameObject();
            }
            return false;
        }

        public static void ClockUI(Transform pointerImage, RectTransform center, TimeType type)
        {
            float step = 0;
            switch (type)
            {
                case TimeType.Sec:
                    // Seconds turn 6 degrees per second (one turn a minute) and minutes 0.1 (one
                    // turn an hour); the negative sign turns the hand clockwise, and an unlisted
                    // type leaves step at 0.
                    step = -6 * Time.deltaTime;
                    break;
                case TimeType.Minute:
                    step = -0.1f * Time.deltaTime;
                    break;
                case TimeType.Hour:
                    // One turn in 12 hours.
                    step = -360f / (12 * 3600) * Time.deltaTime;
                    break;
            }
            pointerImage.transform.RotateAround(center.position, Vector3.forward, step);
        }

        /// <summary>
        /// 将颜色表示(0xFFFFFF,0x00FFFF00类型)的字符串转为Color,
        /// eg: UGUIUtility.HexToColor("#6C4C2DFF");
        /// </summary>
        /// <param name="hex">0xFFFFFF,0x00FFFF00类型</param>
        public static Color HexToColor(string hex)
        {
            hex = hex.Replace("0x", "");
            hex = hex.Replace("#", "");
            byte a = 255;
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            // Alpha is read only when exactly eight hex digits remain, otherwise it stays 255;
            // e.g. "FF000080" gives red 255, green 0, blue 0, alpha 128. Fewer than six digits
            // makes Substring throw.
            if (hex.Length == 8)
            {
                a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
            }
            return new Color32(r, g, b, a);
        }

        public static void SetFullScreen(bool isFullScreen)
        {
            Resolution[] resolutions = Screen.resolutions;
            // The size is cached only while windowed, so a second full-screen call cannot
            // overwrite it with full-screen dimensions.
            if (!Screen.fullScreen)
            {
                srcWidth = Screen.width;
                srcHeight = Screen.height;
            }
            int lastIndex = resolutions.Length - 1;
            if (isFullScreen)
            {
                Screen.SetResolution(resolutions[lastIndex].width, resolutions[lastIndex].height, true);
            }
            else
            {
                if (srcWidth != 0 && srcHeight != 0)
                {
                    Screen.SetResolution(srcWidth, srcHeight, false);
                }
                else
                {
                    // Without a cached size the current size is kept and only the windowed flag
                    // changes.
                    Screen.SetResolution(Screen.width, Screen.height, false);
                }
            }
        }

        /// <summary>
        /// ui矩形转屏幕矩形,返回的屏幕矩形的x值,y轴值为0~1
        /// </summary>
        public static Rect UIRect2ScreenRect(RectTransform rectTransform, Canvas canvas)
        {
            Vector2 positionInScreen = RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, rectTransform.position);
            Rect originRect = rectTransform.rect;
            // The rect is centred on the position, which assumes a centre pivot; its size is
            // scaled by the canvas into screen pixels.
            Vector2 size = originRect.size * canvas.scaleFactor;
            Rect curRect = new Rect(positionInScreen.x - size.x * 0.5f, positionInScreen.y - size.y * 0.5f,
                size.x, size.y);     
            // Dividing by the screen size maps onto 0 to 1 from the bottom-left; e.g. on a
            // 1920-wide screen, centre x 960 and width 192 give x 0.45 and width 0.1.
            float x = curRect.x / Screen.width;
            float y = curRect.y / Screen.height;
            float width = curRect.width / Screen.width;
            float height = curRect.height / Screen.height;
            return new Rect(x, y, width, height);
        }
    }
}
