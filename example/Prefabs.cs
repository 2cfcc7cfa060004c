/*
 * Registers builders for the UI prefabs the game loads by path, making each from plain GameObjects
 * with the SceneKit helpers. Panel<T> builds a sized root with an Image, lets a callback add the
 * named children, then attaches the panel component; the dialog panel is built by hand. Child
 * names must match the names the panel classes look up, such as Message, Yes and No for
 * ModalWindow, or UserName, Password, Login and Tip for LoginPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using static Example.SceneKit;

namespace Example
{
    /// <summary>The prefabs the game loads with Resources.Load, built as a prefab file would hold them.</summary>
    public static class Prefabs
    {
        public static void Register()
        {
            EngineHost.RegisterResource("Prefabs/Question Panel", EngineHost.BuildAsset(QuestionPanel));
            EngineHost.RegisterResource("Prefabs/Dialog Panel", EngineHost.BuildAsset(DialogPanel));
            EngineHost.RegisterResource("Prefabs/ScreenText", EngineHost.BuildAsset(() => Panel<ScreenText>("ScreenText", 1600, 900, p => Label("Content", p, "", Vector2.zero, 1400, 700))));
            EngineHost.RegisterResource("Prefabs/Modal Window", EngineHost.BuildAsset(() => Panel<ModalWindow>("Modal Window", 600, 300, p =>
            {
                Label("Message", p, "", new Vector2(0, 60));
                Button("Yes", p, new Vector2(-100, -80));
                Button("No", p, new Vector2(100, -80));
            })));
            EngineHost.RegisterResource("Prefabs/Login Panel", EngineHost.BuildAsset(() => Panel<LoginPanel>("Login Panel", 600, 400, p =>
            {
                Input("UserName", p, new Vector2(0, 100));
                // The Password content type masks the typed characters.
                Input("Password", p, new Vector2(0, 20)).contentType = InputField.ContentType.Password;
                Button("Login", p, new Vector2(0, -80));
                Label("Tip", p, "", new Vector2(0, -150));
            })));
        }

        private static GameObject Panel<T>(string name, float width, float height, System.Action<Transform> children) where T : Component
        {
            var panel = new GameObject(name, typeof(RectTransform), typeof(Image));
            ((RectTransform)panel.transform).sizeDelta = new Vector2(width, height);
            // Children are created before T is added, so they already exist when the component is
            // attached.
            children(panel.transform);
            panel.AddComponent<T>();
            return panel;
        }

        public static InputField Input(string name, Transform parent, Vector2 position)
        {
            var image = UI<Image>(name, parent, 400, 50);
            ((RectTransform)image.transform).anchoredPosition = position;
            var field = image.gameObject.AddComponent<InputField>();
            // A Text child the same size as the field shows the typed text.
            field.textComponent = Label("Text", image.transform, "", Vector2.zero, 400, 50);
            return field;
        }

        private static GameObject QuestionPanel()
        {
            return Panel<ChoiceQuestion>("Question Panel", 1000, 800, p =>
            {
                Label("Topic", p, "", new Vector2(0, 330), 900);
                Label("Title", p, "", new Vector2(0, 270));
                var choose = UI<ToggleGroup>("Choose", p, 800, 400);
                for (int i = 0; i < 4; i++)
                {
                    // Option names end in A to D, and the rows sit 90 units apart, from y 150 down
                    // to -120.
                    var option = UI<Image>("选项" + (char)('A' + i), choose.transform, 700, 60);
                    ((RectTransform)option.transform).anchoredPosition = new Vector2(0, 150 - i * 90);
                    option.gameObject.AddComponent<Toggle>();
                    Label("Label", option.transform, "", Vector2.zero, 700, 60);
                }
                // The answer field and the Continue button start inactive.
                Input("Answer", p, new Vector2(0, 0)).gameObject.SetActive(false);
                Button("Submit", p, new Vector2(-150, -300));
                Button("Continue", p, new Vector2(150, -300)).gameObject.SetActive(false);
                Label("RightAnswers", p, "", new Vector2(0, -360), 900);
                // The fade tween is added inside the callback, so it is on the root before
                // ChoiceQuestion is attached.
                p.gameObject.AddComponent<UIFadeTween>();
            });
        }

        private static GameObject DialogPanel()
        {
            var panel = new GameObject("Dialog Panel", typeof(RectTransform), typeof(Image));
            ((RectTransform)panel.transform).sizeDelta = new Vector2(1600, 300);
            ((RectTransform)panel.transform).anchoredPosition = new Vector2(0, -350);
            var sides = new RectTransform[2];
            for (int i = 0; i < 2; i++)
            {
                // The Left and Right sides sit at x -650 and 650. Each holds a Head image backed
                // by its own 200 by 200 RenderTexture, plus a Name label.
                sides[i] = UI<RectTransform>(i == 0 ? "Left" : "Right", panel.transform, 200, 200);
                sides[i].anchoredPosition = new Vector2(i == 0 ? -650 : 650, 0);
                UI<RawImage>("Head", sides[i], 200, 200).texture = new RenderTexture(200, 200, 0);
                Label("Name", sides[i], "", new Vector2(0, -120), 200, 40);
            }
            // The sides and the content label are handed to CharacterDialog under the keys given
            // to Set.
            panel.AddComponent<CharacterDialog>().Set("left", sides[0]).Set("right", sides[1])
                .Set("text_content", Label("Content", panel.transform, "", Vector2.zero, 1100, 250));
            return panel;
        }
    }
}
