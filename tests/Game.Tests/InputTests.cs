using System.Collections.Generic;
using System.Linq;
using GarreBex.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The library's input jobs: click listeners by ray, drags, rotation and fields, driven by mouse and keys.</summary>
    public class InputTests : EngineTest
    {
        private static GameObject Cube(string name, Vector3 position) => new GameObject(name, typeof(BoxCollider), typeof(MeshRenderer)) { transform = { position = position } };

        /// <summary>Press on the point, move to the end over ten frames, release.</summary>
        private static void DragMouse(Vector2 from, Vector2 to)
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

        [Fact]
        public void MultiClickListenerOnceRemovesItselfAndOnePointStays()
        {
            var cam = NewMainCamera();
            GameObject once = Cube("once", new Vector3(-1, 0, 5)), stays = Cube("stays", new Vector3(1, 0, 5));
            var clicks = new List<string>();
            var ray = new GameObject("clicks").AddComponent<MultiSingleClickBasedRay>();
            ray.CreateEvent(cam, once).AddCallback((string n) => clicks.Add(n)).AddTriggerFrequency(EventTriggerFrequency.Once).AddListener();
            ray.CreateEvent(cam, stays).AddCallback((string n) => clicks.Add(n)).AddTriggerFrequency(EventTriggerFrequency.OnePoint).AddListener();
            foreach (var go in new[] { once, once, stays, stays })
            {
                ClickAt(cam.WorldToScreenPoint(go.transform.position));
                EngineHost.Frame();
            }
            Assert.Equal(new[] { "once", "stays", "stays" }, clicks);
            AssertNoExceptions();
        }

        [Fact]
        public void SeveralObjectsAreDroppedOntoSharedSpots()
        {
            var cam = NewMainCamera();
            GameObject a = Cube("a", new Vector3(-1, -1.5f, 5)), b = Cube("b", new Vector3(1, -1.5f, 5));
            var spots = new[] { new Vector3(-1, 1, 5), new Vector3(1, 1, 5) };
            var dropped = new List<string>();
            DragAndDrop.StartDragAndDrop(new[] { a, b }, cam, spots, 0.3f, name => dropped.Add(name));
            EngineHost.Frame();
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<MeshRenderer>().Count(r => r.name == "b(Clone)"));
            DragMouse(cam.WorldToScreenPoint(a.transform.position), cam.WorldToScreenPoint(spots[0]));
            Assert.Equal(new[] { "a" }, dropped);
            AssertNear(spots[0], a.transform.position);
            Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<MeshRenderer>().Count(r => r.name == "b(Clone)"));
            AssertNoExceptions();
        }

        [Fact]
        public void DragObject3DFollowsTheMouseOnItsAxesUntilStopped()
        {
            var cam = NewMainCamera();
            GameObject a = Cube("a", new Vector3(-1, 0, 5)), b = Cube("b", new Vector3(1, 0, 5));
            DragObject3D.StartDrag(a, cam, Direction.X);
            DragObject3D.StartDrag(b, cam, Direction.XY);
            Vector2 start = cam.WorldToScreenPoint(b.transform.position);
            DragMouse(start, start + new Vector2(100, 100));
            Assert.True(b.transform.position.x > 1.1f && b.transform.position.y > 0.1f);
            DragObject3D.StopDrag(b);
            Assert.Null(b.GetComponent<DragObject3D>());
            start = cam.WorldToScreenPoint(a.transform.position);
            DragMouse(start, start + new Vector2(-100, 100));
            Assert.True(a.transform.position.x < -1.1f);
            Assert.Equal(0f, a.transform.position.y);
        }

        [Fact]
        public void RotateObject3DTurnsWithTheMouseAndStopRotateResetsOnlyItsObject()
        {
            NewMainCamera();
            GameObject a = Cube("a", new Vector3(-1, 0, 5)), b = Cube("b", new Vector3(1, 0, 5));
            RotateObject3D.StartRotate(a, 5);
            RotateObject3D.StartRotate(b, 5);
            DragMouse(new Vector2(100, 100), new Vector2(300, 100));
            Assert.NotEqual(Quaternion.identity, b.transform.rotation);
            var turned = a.transform.rotation;
            RotateObject3D.StopRotate(b);
            EngineHost.RunFor(1.2f);
            Assert.Equal(Quaternion.identity, b.transform.rotation);
            Assert.Null(b.GetComponent<RotateObject3D>());
            Assert.Equal(turned, a.transform.rotation);
            Assert.NotNull(a.GetComponent<RotateObject3D>());
        }
    }
}
