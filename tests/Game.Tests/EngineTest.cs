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

        /// <summary>A left click at a screen point: move, press for a frame, release.</summary>
        protected static void ClickAt(Vector2 point)
        {
            Input.SetMousePosition(point.x, point.y);
            EngineHost.Frame();
            Input.PressMouse(0);
            EngineHost.Frame();
            Input.ReleaseMouse(0);
            EngineHost.Frame();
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
