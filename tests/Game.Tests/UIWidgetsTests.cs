/*
 * Builds UI widgets under overlay canvases made by the base class's helpers, then checks drawing,
 * layout, click listeners, colours and the measuring and conversion helpers. Clicks go through
 * ClickAt, either at a widget's centre or at an offset from it. A widget therefore only reacts
 * when the pointer lands on it, which is why tests move overlapping buttons apart before clicking.
 * Fields are filled by name through Set before a frame runs. Timed widgets are sampled with
 * RunFor, or with a RunUntil whose condition always returns false and so simply runs every frame
 * for the given time.
 */
using System.Collections.Generic;
using System.Linq;
using GarreBex.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The library's UI widgets on an overlay canvas, clicked and typed into through the event system.</summary>
    public class UIWidgetsTests : EngineTest
    {
        [Fact]
        public void DiscontinuousLineDrawsDashesOfItsLengthSeparatedByItsSpace()
        {
            var image = NewUI<Image>("line", NewCanvas().transform, 250, 4);
            image.gameObject.AddComponent<DiscontinuousLine>();
            // One frame lets the component build its sprite before the texture is read.
            EngineHost.Frame();
            var texture = image.sprite.texture;
            var dashes = new List<int>();
            // The loop runs one step past the last column so a dash touching the right edge is
            // still flushed into the list. For a 250-wide line, dashes 100, 100, 40 leave 10
            // pixels for two gaps, so each gap is 5.
            for (int x = 0, run = 0; x <= texture.width; x++)
            {
                if (x < texture.width && texture.GetPixel(x, 0).a > 0) { run++; continue; }
                if (run > 0) dashes.Add(run);
                run = 0;
            }
            Assert.Equal(new[] { 100, 100, 40 }, dashes);
        }

        [Fact]
        public void ClockHandsTurnOnceAMinuteAnHourAndTwelveHours()
        {
            var center = NewUI<RectTransform>("center", NewCanvas().transform);
            var hands = new Dictionary<TimeType, Transform>();
            foreach (var type in new[] { TimeType.Sec, TimeType.Minute, TimeType.Hour })
                hands[type] = NewUI<RectTransform>(type.ToString(), center);
            // maximumDeltaTime is raised so a single 90 s frame is not clamped, then restored in
            // finally so later tests keep the usual limit.
            float longest = Time.maximumDeltaTime;
            Time.maximumDeltaTime = 90;
            try { EngineHost.Frame(90); }
            finally { Time.maximumDeltaTime = longest; }
            foreach (var hand in hands) UGUIUtility.ClockUI(hand.Value, center, hand.Key);
            // After 90 s the second hand is at 30 s, which is 180 degrees. The minute hand is at
            // 1.5 minutes, 9 degrees clockwise, which reads as 351. The hour hand is at 0.025
            // hours, 0.75 degrees clockwise.
            Assert.Equal(180f, hands[TimeType.Sec].eulerAngles.z, 1);
            Assert.Equal(360f - 9f, hands[TimeType.Minute].eulerAngles.z, 1);
            Assert.Equal(360f - 0.75f, hands[TimeType.Hour].eulerAngles.z, 1);
        }

        /// <summary>
        /// Each sprite uses its own named 4x4 texture, so the same-instance checks can tell the
        /// states apart.
        /// </summary>
        private static Sprite Sprite(string name) => UnityEngine.Sprite.Create(new Texture2D(4, 4) { name = name }, new Rect(0, 0, 4, 4), Vector2.zero);

        /// <summary>
        /// Clicks the centre of the component's rect. Any other raycast target covering that point
        /// could receive the click instead.
        /// </summary>
        private static void Click(Component ui) => ClickAt(Center((RectTransform)ui.transform));

        [Fact]
        public void CanvasGroupsBlinkTheGivenTimesAndEndShown()
        {
            var canvas = NewCanvas();
            var groups = new[] { NewUI<CanvasGroup>("a", canvas.transform), NewUI<CanvasGroup>("b", canvas.transform) };
            Blinking_CanvasGroup.StartBlinking(groups, 2, 0.1f);
            float lowest = 1;
            // The always-false condition turns RunUntil into a per-frame sampler that records the
            // lowest alpha seen in 0.3 s.
            EngineHost.RunUntil(() => { lowest = Mathf.Min(lowest, groups[1].alpha); return false; }, 0.3f);
            Assert.True(lowest < 0.1f);
            EngineHost.RunFor(0.5f);
            Assert.Equal(1f, groups[0].alpha);
            Assert.Equal(1f, groups[1].alpha);
        }

        [Fact]
        public void BlinkingComponentBlinksItsGroupWhenEnabled()
        {
            var panel = NewUI<RectTransform>("panel", NewCanvas().transform);
            panel.gameObject.SetActive(false);
            // The object is inactive while the component is added and configured, so the blink
            // starts only when it is enabled.
            Set(panel.gameObject.AddComponent<Blinking_CanvasGroup>(), "delayTime", 0.1f);
            var group = panel.GetComponent<CanvasGroup>();
            panel.gameObject.SetActive(true);
            EngineHost.Frame();
            // Within one frame of enabling, the group has already dropped below half alpha.
            Assert.True(group.alpha < 0.5f);
            EngineHost.RunFor(0.5f);
            Assert.Equal(1f, group.alpha);
        }

        [Fact]
        public void ButtonStateSpritesAndNavigationAreSet()
        {
            var button = NewButton("ok", NewCanvas().transform);
            Sprite normal = Sprite("normal"), over = Sprite("over"), down = Sprite("down"), off = Sprite("off");
            button.SetSprites(normal, over, down, off);
            Assert.Same(normal, button.image.sprite);
            Assert.Same(over, button.spriteState.highlightedSprite);
            Assert.Same(down, button.spriteState.pressedSprite);
            Assert.Same(off, button.spriteState.disabledSprite);
            button.SetNavigation(Navigation.Mode.None);
            Assert.Equal(Navigation.Mode.None, button.navigation.mode);
            // A null button throws ArgumentNullException whose message names the extension method.
            var e = Assert.Throws<System.ArgumentNullException>(() => ((Button)null).SetNormal(normal));
            Assert.Contains("ButtonExtensions.SetNormal", e.Message);
        }

        [Fact]
        public void ButtonListenersGetTheButtonItsLabelOrNothing()
        {
            var canvas = NewCanvas();
            var button = NewButton("ok", canvas.transform);
            button.GetText().text = "确定";
            var seen = new List<string>();
            button.AddListener((Button b) => seen.Add(b.name));
            button.AddListener((string label) => seen.Add(label));
            button.AddListener(() => seen.Add("plain"));
            var others = new[] { NewButton("x", canvas.transform), NewButton("y", canvas.transform) };
            // The buttons are moved 200 units up and down so each centre click hits only its own
            // button.
            others[0].transform.localPosition = new Vector3(0, 200, 0);
            others[1].transform.localPosition = new Vector3(0, -200, 0);
            others[1].GetText().text = "取消";
            others.AddListeners((Text t) => seen.Add("text " + t.text));
            Click(button);
            Click(others[1]);
            // All three listeners on the first button run in the order they were added, receiving
            // the button, its label and nothing. others[0] is never clicked, so only others[1]'s
            // Text listener adds an entry.
            Assert.Equal(new[] { "ok", "确定", "plain", "text 取消" }, seen);
        }

        [Fact]
        public void ButtonListenerIsReplacedByTheNewOne()
        {
            var button = NewButton("ok", NewCanvas().transform);
            button.GetText().text = "旧";
            var seen = new List<string>();
            button.AddListener(() => seen.Add("old"));
            var text = button.GetText().gameObject;
            text.SetActive(false);
            // RemoveThenAddListener drops the earlier listener. The label it passes is the one
            // read while registering, so the later label change does not show up in the click.
            button.RemoveThenAddListener((string label) => seen.Add(label));
            text.SetActive(true);
            button.GetText().text = "新";
            Click(button);
            Assert.Equal(new[] { "旧" }, seen);
            button.RemoveAllListeners();
            Click(button);
            // After RemoveAllListeners a click adds nothing, so the list still holds one entry.
            Assert.Single(seen);
        }

        [Fact]
        public void ButtonColoursImageAndText()
        {
            var button = NewButton("ok", NewCanvas().transform);
            button.SetColors(Color.red, Color.green);
            Assert.Equal(Color.red, button.colors.normalColor);
            Assert.Equal(Color.green, button.colors.highlightedColor);
            Assert.Equal(1f, button.colors.colorMultiplier);
            button.SetImageColor(Color.black);
            Assert.Equal(Color.black, button.GetImage().color);
            Assert.Same(button.GetComponentInChildren<Text>(), button.GetText());
        }

        [Fact]
        public void ButtonGroupHighlightsTheButtonLastClicked()
        {
            var group = NewUI<RectTransform>("group", NewCanvas().transform, 600, 100);
            var buttons = Enumerable.Range(0, 3).Select(i => NewButton("b" + i, group)).ToArray();
            for (int i = 0; i < 3; i++) buttons[i].transform.localPosition = new Vector3(i * 150 - 150, 0, 0);
            var normal = buttons[0].image.color;
            group.gameObject.AddComponent<ButtonGroup>();
            var highlight = buttons[0].colors.highlightedColor;
            // Adding ButtonGroup highlights the first button straight away, before any click.
            Assert.Equal(highlight, buttons[0].image.color);
            Click(buttons[2]);
            Assert.Equal(new[] { normal, normal, highlight }, buttons.Select(b => b.image.color));
            group.GetComponent<ButtonGroup>().Select(buttons[1]);
            Assert.Equal(highlight, buttons[1].image.color);
            Assert.Equal(normal, buttons[2].image.color);
        }

        [Fact]
        public void RadioButtonListBuildsItsButtonsSelectsTheDefaultAndFollowsClicks()
        {
            var list = NewUI<RectTransform>("list", NewCanvas().transform, 600, 100);
            var template = NewButton("template", list);
            template.gameObject.SetActive(false);
            var radio = list.gameObject.AddComponent<RadioButtonList>();
            // Set returns its target, so the calls nest to fill three fields on the same
            // component.
            Set(Set(Set(radio, "btnPrefab", template.gameObject), "highlightSpriteColor", Color.red), "normalSpriteColor", Color.white);
            Set(radio, "defaultSelectIndex", 1);
            var chosen = new List<string>();
            // Clones of the inactive template are made, one per label. The default index 1 selects
            // the second label and reports it through the callback, which is why it comes first in
            // the list.
            radio.ActiveBtns(new[] { "男", "女" }, chosen.Add);
            Assert.Equal("女", radio.CurrentValue);
            var male = GameObject.Find("男").GetComponent<Button>();
            // The first clone is moved left so a centre click reaches it and not the second.
            male.transform.localPosition = new Vector3(-200, 0, 0);
            Click(male);
            Assert.Equal(new[] { "女", "男" }, chosen);
            Assert.Equal("男", radio.CurrentValue);
            Assert.Equal(Color.red, male.image.color);
            Assert.Equal(Color.white, GameObject.Find("女").GetComponent<Image>().color);
        }

        [Fact]
        public void ImageFillSweepsAndStartsOver()
        {
            var image = NewUI<Image>("loading", NewCanvas().transform);
            Set(image.gameObject.AddComponent<ChangeImageFillAmount>(), "speed", 2f);
            image.fillAmount = 0;
            EngineHost.RunFor(0.25f);
            // Speed 2 for 0.25 s gives a fill of about 0.5.
            Assert.InRange(image.fillAmount, 0.4f, 0.6f);
            float lowest = 1;
            // The fill reaches 1 around 0.5 s, so within the next 0.4 s it must wrap back near 0.
            EngineHost.RunUntil(() => { lowest = Mathf.Min(lowest, image.fillAmount); return false; }, 0.4f);
            Assert.True(lowest < 0.1f);
        }

        [Fact]
        public void RawImageUvRectFlows()
        {
            var image = NewUI<RawImage>("clouds", NewCanvas().transform);
            Set(image.gameObject.AddComponent<FlowRawImage>(), "speed", new Vector2(0.5f, -1));
            EngineHost.RunFor(0.5f);
            // Over 0.5 s, a speed of (0.5,-1) shifts the UV rect to about (0.25,-0.5). The width
            // stays 1.
            Assert.InRange(image.uvRect.x, 0.2f, 0.3f);
            Assert.InRange(image.uvRect.y, -0.55f, -0.45f);
            Assert.Equal(1f, image.uvRect.width);
        }

        [Fact]
        public void CustomMaterialImageRendersWithItsFloats()
        {
            var canvas = NewCanvas();
            var image = NewUI<CustomMaterailImage>("glow", canvas.transform);
            var plain = NewUI<Image>("plain", canvas.transform);
            image.SetFloat("_Glow", 0.7f);
            Assert.Equal(0.7f, image.GetFloat("_Glow"));
            Assert.Equal(0.7f, image.materialForRendering.GetFloat("_Glow"));
            Assert.Equal(0f, plain.materialForRendering.GetFloat("_Glow"));
            // A float name that was never set throws KeyNotFoundException rather than returning a
            // default.
            Assert.Throws<KeyNotFoundException>(() => image.GetFloat("_Missing"));
        }

        [Fact]
        public void EmptyRaycastImageCatchesClicksWithoutDrawing()
        {
            var canvas = NewCanvas();
            var hit = NewUI<EmptyImage4Raycast>("hit area", canvas.transform, 300, 300);
            var button = hit.gameObject.AddComponent<Button>();
            int clicks = 0;
            button.AddListener(() => clicks++);
            Click(hit);
            Assert.Equal(1, clicks);
            // The image draws nothing, so mainTexture is null, yet it still catches the centre
            // click.
            Assert.Null(hit.mainTexture);
        }

        [Fact]
        public void FixedButtonClicksOnlyWhenReleasedSoon()
        {
            var button = NewUI<Image>("hold", NewCanvas().transform).gameObject.AddComponent<FixedButton>();
            int clicks = 0;
            button.onClick.AddListener(() => clicks++);
            Click(button);
            Assert.Equal(1, clicks);
            // The pointer is moved onto the button and allowed a frame before the press, so the
            // press lands on it.
            Input.SetMousePosition(Center((RectTransform)button.transform).x, Center((RectTransform)button.transform).y);
            EngineHost.Frame();
            Input.PressMouse(0);
            // Holding for 1.3 s before releasing must not count as a click.
            EngineHost.RunFor(1.3f);
            Input.ReleaseMouse(0);
            EngineHost.Frame();
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void IrregularButtonClicksOnlyOnItsOpaquePart()
        {
            var texture = new Texture2D(4, 4);
            // The left two columns are opaque and the right two transparent.
            for (int x = 0; x < 4; x++) for (int y = 0; y < 4; y++) texture.SetPixel(x, y, new Color(1, 1, 1, x < 2 ? 1 : 0));
            var image = NewUI<Image>("shape", NewCanvas().transform, 200, 100);
            image.sprite = UnityEngine.Sprite.Create(texture, new Rect(0, 0, 4, 4), Vector2.zero);
            var button = image.gameObject.AddComponent<IrregularButton>();
            int clicks = 0;
            var onClick = new Button.ButtonClickedEvent();
            onClick.AddListener(() => clicks++);
            // The click event is set through the m_OnClick field.
            Set(button, "m_OnClick", onClick);
            var center = Center((RectTransform)image.transform);
            // 50 units right of centre falls in the transparent right half of the 200-wide image
            // and must not click. 50 left of centre is opaque and does.
            ClickAt(center + new Vector2(50, 0));
            Assert.Equal(0, clicks);
            ClickAt(center - new Vector2(50, 0));
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void TextIndentAlphaAndInteractHelpers()
        {
            var canvas = NewCanvas();
            var text = NewUI<Text>("para", canvas.transform);
            text.text = "伍连德";
            var indent = text.gameObject.AddComponent<TextIndentEffect>();
            // Adding the component prefixes two full-width spaces, and ChangeText applies the same
            // prefix to new text.
            Assert.Equal("　　伍连德", text.text);
            indent.ChangeText("助手");
            Assert.Equal("　　助手", text.text);
            // 127.5 on the 0 to 255 scale becomes alpha 0.5.
            Assert.Equal(0.5f, text.SetColorAlpha255(127.5f).color.a, 3);
            // These helpers return the button, so they chain.
            var button = NewButton("ok", canvas.transform).DisableInteract().CancalAllTransitions();
            Assert.False(button.interactable);
            Assert.Equal(Selectable.Transition.None, button.transition);
            Assert.True(button.EnableInteract().interactable);
            // A null Text throws ArgumentNullException.
            Assert.Throws<System.ArgumentNullException>(() => ((Text)null).SetColorAlpha01(1));
        }

        [Fact]
        public void AnchoredPositionIsReadAndSetThroughAnyUIPart()
        {
            var text = NewUI<Text>("label", NewCanvas().transform);
            text.SetAnchoredPosition(new Vector2(10, 20));
            // The helper works through any UI component, and the same call also exists on
            // RectTransform.
            Assert.Equal(new Vector2(10, 20), text.GetAnchoredPosition());
            ((RectTransform)text.transform).SetAnchoredPosition(new Vector2(5, 5));
            Assert.Equal(new Vector2(5, 5), ((RectTransform)text.transform).GetAnchoredPosition());
            // A null component throws ArgumentNullException.
            Assert.Throws<System.ArgumentNullException>(() => ((Text)null).GetAnchoredPosition());
        }

        [Fact]
        public void PanelInteractionScaleTweenAndClone()
        {
            var panel = NewUI<RectTransform>("panel", NewCanvas().transform, 300, 200);
            var buttons = new[] { NewButton("a", panel), NewButton("b", panel) };
            // DisableAllInteract and EnableAllInteract reach every button under the panel.
            panel.DisableAllInteract();
            Assert.All(buttons, b => Assert.False(b.interactable));
            panel.EnableAllInteract();
            Assert.All(buttons, b => Assert.True(b.interactable));
            panel.anchoredPosition = new Vector2(40, 30);
            // The clone keeps the size, the anchored position and both child buttons.
            var copy = panel.Clone();
            Assert.Equal(panel.sizeDelta, copy.sizeDelta);
            Assert.Equal(new Vector2(40, 30), copy.anchoredPosition);
            Assert.Equal(2, copy.childCount);
            bool done = false;
            // The call is made explicitly on RectTransformExtensions, for this DoScale.
            RectTransformExtensions.DoScale(copy, Vector3.one * 2, 0.1f, () => done = true);
            Assert.True(EngineHost.RunUntil(() => done, 1f));
            Assert.Equal(Vector3.one * 2, copy.localScale);
        }

        [Fact]
        public void AutoFitTextPlacesItsIconRightAfterTheText()
        {
            var canvas = NewCanvas();
            // The scaler's 1920x1080 reference resolution is set before the component measures the
            // text.
            canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);
            var text = NewUI<Text>("title", canvas.transform, 400, 40);
            text.fontSize = 20;
            text.text = "鼠疫ab";
            var icon = NewUI<Image>("icon", canvas.transform, 40, 40);
            Set(text.gameObject.AddComponent<AutoFitText>(), "MyTestImg", (RectTransform)icon.transform);
            // The icon is placed during the frame, not when the component is added.
            EngineHost.Frame();
            Assert.Equal(text.transform.position.x + 60 + 20, icon.transform.position.x, 2);
        }

        [Fact]
        public void DigitsAndSignsTurnSubscript()
        {
            // Sub is static and turns digits into subscript characters. The component on the Text
            // also turns brackets into subscripts after a frame.
            Assert.Equal("H₂O", Symbol_Sub.Sub("H2O"));
            var text = NewUI<Text>("formula", NewCanvas().transform);
            text.text = "CO2(g)";
            text.gameObject.AddComponent<Symbol_Sup>();
            EngineHost.Frame();
            Assert.Equal("CO₂₍g₎", text.text);
        }

        [Fact]
        public void UpdateLayoutArrangesTheChildrenNowAndAfterTheFrame()
        {
            var list = NewUI<VerticalLayoutGroup>("list", NewCanvas().transform, 200, 300);
            var rows = Enumerable.Range(0, 3).Select(i => NewUI<RectTransform>("row" + i, list.transform, 200, 50)).ToArray();
            // UpdateLayout arranges the rows at once. 50-high rows stacked from the top put row
            // 2's centre at -(2·50 + 25) = -125.
            list.UpdateLayout();
            Assert.Equal(-125f, rows[2].anchoredPosition.y);
            var added = NewUI<RectTransform>("row3", list.transform, 200, 50);
            EngineHost.Frame();
            // A row added later is arranged after a frame, with its centre at -175.
            Assert.Equal(-175f, added.anchoredPosition.y);
        }

        [Fact]
        public void GuiRectAndTextSizeAreMeasured()
        {
            var canvas = NewCanvas();
            var box = NewUI<Image>("box", canvas.transform, 200, 100);
            ((RectTransform)box.transform).anchoredPosition = new Vector2(0, 240);
            // On a 1920x1080 screen, a 200x100 box centred 240 above the middle has its left edge
            // at 960 - 100 = 860. Its top is 540 + 240 + 50 = 830 from the bottom, and GUI y
            // counts from the top, so y is 1080 - 830 = 250.
            Assert.Equal(new Rect(860, 1080 - 780 - 50, 200, 100), UGUIUtility.UGUIToGUIRect(canvas, (RectTransform)box.transform));
            var font = new Font("Arial");
            float width = 0;
            var size = UGUIUtility.CalculateNewSize(font, "鼠疫鼠疫\nab", 20, 50, 2, ref width);
            Assert.Equal(100f, width);
            // With a 50-wide limit, the first line of four characters at size 20 wraps into 2
            // rows.
            Assert.Equal(2, UGUIUtility.CalculateNewRow(font, "鼠疫鼠疫", 20, 50, 2, ref width));
            // The height adds 3 rows of 2 + 20 + 1: two for the wrapped first line and one for the
            // second line, plus 1 after each text line.
            Assert.Equal((2 + 20 + 1) * 2 + 1 + (2 + 20 + 1) + 1, size.y);
        }

        [Fact]
        public void RectTransformIsResizedAboutItsPivot()
        {
            var rect = (RectTransform)NewUI<Image>("box", NewCanvas().transform, 100, 100).transform;
            rect.pivot = new Vector2(0, 0.5f);
            var left = Center(rect).x - 50;
            UGUIUtility.SetRectTransformSize(rect, new Vector2(300, 50));
            Assert.Equal(new Vector2(300, 50), rect.rect.size);
            // With the pivot on the left edge, resizing from 100 to 300 wide keeps that left edge
            // in place.
            Assert.Equal(left, Center(rect).x - 150, 2);
        }

        [Fact]
        public void PointerOverUGUIOnlyAboveARaycastTarget()
        {
            // With no canvas yet, nothing is under the pointer.
            Assert.False(UGUIUtility.IsPointerOverUGUI());
            var image = NewUI<Image>("panel", NewCanvas().transform, 200, 200);
            var center = Center((RectTransform)image.transform);
            Input.SetMousePosition(center.x, center.y);
            EngineHost.Frame();
            Assert.True(UGUIUtility.IsPointerOverUGUI());
            Input.SetMousePosition(10, 10);
            EngineHost.Frame();
            Assert.False(UGUIUtility.IsPointerOverUGUI());
        }

        [Fact]
        public void HexColoursParseWithOrWithoutPrefixAndAlpha()
        {
            Assert.Equal((Color)new Color32(0x6C, 0x4C, 0x2D, 255), UGUIUtility.HexToColor("#6C4C2D"));
            Assert.Equal((Color)new Color32(0, 255, 255, 0), UGUIUtility.HexToColor("0x00FFFF00"));
            // A three-digit form throws ArgumentOutOfRangeException. The six-digit form gets full
            // alpha, and the 0x form carries alpha as the last pair.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => UGUIUtility.HexToColor("#FFF"));
        }

        [Fact]
        public void FullScreenTakesTheLargestModeAndWindowedGoesBack()
        {
            Screen.SetResolution(1280, 720, false);
            UGUIUtility.SetFullScreen(true);
            Assert.True(Screen.fullScreen);
            // Fullscreen switches to the host's largest mode, 1920 wide, and going windowed
            // returns to 1280.
            Assert.Equal(1920, Screen.width);
            UGUIUtility.SetFullScreen(false);
            Assert.False(Screen.fullScreen);
            Assert.Equal(1280, Screen.width);
        }

        [Fact]
        public void UIRectBecomesAScreenFraction()
        {
            var canvas = NewCanvas();
            var box = NewUI<Image>("box", canvas.transform, 192, 108);
            // A 192x108 box centred on a 1920x1080 screen covers 0.1 of each side, starting at
            // 0.45. A scale factor of 2 doubles it to 0.2, starting at 0.4. The comparison uses
            // ToString to avoid exact float equality.
            Assert.Equal(new Rect(0.45f, 0.45f, 0.1f, 0.1f).ToString(), UGUIUtility.UIRect2ScreenRect((RectTransform)box.transform, canvas).ToString());
            canvas.gameObject.AddComponent<CanvasScaler>().scaleFactor = 2;
            Assert.Equal(new Rect(0.4f, 0.4f, 0.2f, 0.2f).ToString(), UGUIUtility.UIRect2ScreenRect((RectTransform)box.transform, canvas).ToString());
        }
    }
}
