using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from a fresh engine, as a new player run would.</summary>
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest()
        {
            EngineHost.Reset();
            EngineHost.LogHandler = (type, message) => { };
        }

        public virtual void Dispose() => EngineHost.Reset();

        protected static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
            => Assert.True(Vector3.Distance(expected, actual) <= tolerance, "expected " + expected + " but was " + actual);

        protected static void AssertNoExceptions() => Assert.Empty(EngineHost.Exceptions);

        /// <summary>An overlay canvas with a raycaster, and an event system, as a scene's UI root.</summary>
        protected static Canvas NewCanvas()
        {
            new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
            return new GameObject("Canvas", typeof(Canvas), typeof(GraphicRaycaster)).GetComponent<Canvas>();
        }

        protected static T NewUI<T>(string name, Transform parent, float width = 100, float height = 40) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        protected static Button NewButton(string name, Transform parent)
        {
            var button = NewUI<Image>(name, parent).gameObject.AddComponent<Button>();
            NewUI<Text>("Text", button.transform);
            return button;
        }

        /// <summary>The centre of a UI element on the screen.</summary>
        protected static Vector2 Center(RectTransform rect)
        {
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            return (corners[0] + corners[2]) / 2;
        }

        /// <summary>A click at a screen point (the left button unless given): move, press for a frame, release.</summary>
        protected static void ClickAt(Vector2 point, int button = 0)
        {
            Input.SetMousePosition(point.x, point.y);
            EngineHost.Frame();
            Input.PressMouse(button);
            EngineHost.Frame();
            Input.ReleaseMouse(button);
            EngineHost.Frame();
        }

        /// <summary>A key pressed for a frame, then released.</summary>
        protected static void PressKey(KeyCode key)
        {
            Input.PressKey(key);
            EngineHost.Frame();
            Input.ReleaseKey(key);
            EngineHost.Frame();
        }

        /// <summary>Press on the point, move to the end over ten frames, release; the first step starts the drag.</summary>
        protected static void DragMouse(Vector2 from, Vector2 to)
        {
            Input.SetMousePosition(from.x, from.y);
            EngineHost.Frame();
            Input.PressMouse(0);
            EngineHost.Frame();
            for (int i = 1; i <= 10; i++)
            {
                var p = Vector2.Lerp(from, to, i / 10f);
                Input.SetMousePosition(p.x, p.y);
                EngineHost.Frame();
            }
            Input.ReleaseMouse(0);
            EngineHost.Frame();
        }

        /// <summary>A serialized field set as a scene file would set it; the component for chaining.</summary>
        protected static T Set<T>(T component, string field, object value) where T : Component
        {
            EngineHost.SetField(component, field, value);
            return component;
        }

        /// <summary>A model: a renderer with its own Standard material named after it.</summary>
        protected static GameObject Model(string name, Transform parent = null)
        {
            var go = new GameObject(name, typeof(MeshRenderer));
            go.transform.SetParent(parent, false);
            go.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = name };
            return go;
        }

        /// <summary>The question panel prefab: topic, kind, four options in a toggle group, an answer field, submit and continue.</summary>
        protected static GameObject QuestionPanel()
        {
            var panel = new GameObject("Question Panel", typeof(RectTransform), typeof(Image));
            ((RectTransform)panel.transform).sizeDelta = new Vector2(800, 700);
            NewUI<Text>("Topic", panel.transform).transform.localPosition = new Vector3(0, 300, 0);
            NewUI<Text>("Title", panel.transform).transform.localPosition = new Vector3(0, 250, 0);
            var choose = NewUI<ToggleGroup>("Choose", panel.transform, 600, 300);
            for (int i = 0; i < 4; i++)
            {
                var toggle = NewUI<Image>("Option" + i, choose.transform, 500, 50).gameObject.AddComponent<Toggle>();
                toggle.transform.localPosition = new Vector3(0, 120 - i * 70, 0);
                NewUI<Text>("Label", toggle.transform);
            }
            var answer = NewUI<Image>("Answer", panel.transform, 500, 50).gameObject.AddComponent<InputField>();
            answer.textComponent = NewUI<Text>("Text", answer.transform);
            NewButton("Submit", panel.transform).transform.localPosition = new Vector3(-150, -250, 0);
            NewButton("Continue", panel.transform).transform.localPosition = new Vector3(150, -250, 0);
            NewUI<Text>("RightAnswers", panel.transform).transform.localPosition = new Vector3(0, -310, 0);
            panel.AddComponent<UIFadeTween>();
            panel.AddComponent<ChoiceQuestion>();
            return panel;
        }

        /// <summary>The full-screen "CommonUI" layer that shared panels are made under.</summary>
        protected static RectTransform CommonUI(Canvas canvas)
        {
            var common = NewUI<RectTransform>("CommonUI", canvas.transform);
            common.anchorMin = Vector2.zero;
            common.anchorMax = Vector2.one;
            common.sizeDelta = Vector2.zero;
            return common;
        }

        /// <summary>A camera tagged MainCamera at the origin, looking along +z.</summary>
        protected static Camera NewMainCamera()
        {
            var cam = new GameObject("Main Camera", typeof(Camera)).GetComponent<Camera>();
            cam.tag = "MainCamera";
            return cam;
        }
    }
}
