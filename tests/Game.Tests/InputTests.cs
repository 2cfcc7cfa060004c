/*
 * Drives the library's mouse and keyboard helpers with simulated input and checks what they do to
 * scene objects. Most tests place box-collider cubes at z = 5 in front of a main camera and turn
 * their world positions into screen points with WorldToScreenPoint. They then click or drag at
 * those points and step a frame so the listeners run. The cases cover ray click listeners that
 * fire once or repeatedly, multi-object listeners, drag-and-drop onto preview spots, axis-limited
 * dragging, mouse and timed rotation, world-space window dragging, layer-masked ray checks, cursor
 * state, and InputField navigation, submit and listener helpers.
 */
using System.Collections.Generic;
using System.Linq;
using GarreBex.Unity;
using GarreBex.Unity.UI.Events;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The library's input jobs: click listeners by ray, drags, rotation and fields, driven by mouse and keys.</summary>
    public class InputTests : EngineTest
    {
        /// <summary>
        /// Each cube has a BoxCollider so rays can hit it, and a MeshRenderer that the
        /// drag-and-drop tests count to find preview clones.
        /// </summary>
        private static GameObject Cube(string name, Vector3 position) => new GameObject(name, typeof(BoxCollider), typeof(MeshRenderer)) { transform = { position = position } };

        /// <summary>A click with the given mouse button, then the frame in which the listeners run.</summary>
        private static void ClickWith(int button, Vector2 point)
        {
            ClickAt(point, button);
            EngineHost.Frame();
        }

        [Fact]
        public void MultiClickListenerOnceRemovesItselfAndOnePointStays()
        {
            var cam = NewMainCamera();
            GameObject once = Cube("once", new Vector3(-1, 0, 5)), stays = Cube("stays", new Vector3(1, 0, 5));
            var clicks = new List<string>();
            var ray = new GameObject("clicks").AddComponent<MultiSingleClickBasedRay>();
            // The Once listener removes itself after its first hit, while OnePoint keeps firing.
            // Clicking once, once, stays, stays therefore records once, stays, stays.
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
            // Two objects share two spots. Once one object takes a spot, the other object's
            // previews shrink to the spots still free.
            DragAndDrop.StartDragAndDrop(new[] { a, b }, cam, spots, 0.3f, name => dropped.Add(name));
            EngineHost.Frame();
            // One frame after the start, b has a preview clone at each of the two spots.
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<MeshRenderer>().Count(r => r.name == "b(Clone)"));
            DragMouse(cam.WorldToScreenPoint(a.transform.position), cam.WorldToScreenPoint(spots[0]));
            Assert.Equal(new[] { "a" }, dropped);
            AssertNear(spots[0], a.transform.position);
            // With a placed on spots[0], only one preview of b remains, at the spot still free.
            Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<MeshRenderer>().Count(r => r.name == "b(Clone)"));
            AssertNoExceptions();
        }

        [Fact]
        public void DragObject3DFollowsTheMouseOnItsAxesUntilStopped()
        {
            var cam = NewMainCamera();
            GameObject a = Cube("a", new Vector3(-1, 0, 5)), b = Cube("b", new Vector3(1, 0, 5));
            // a may move only along X, and b along both X and Y.
            DragObject3D.StartDrag(a, cam, Direction.X);
            DragObject3D.StartDrag(b, cam, Direction.XY);
            Vector2 start = cam.WorldToScreenPoint(b.transform.position);
            DragMouse(start, start + new Vector2(100, 100));
            // A drag of (100, 100) pixels moves b right and up from its start at (1, 0, 5).
            Assert.True(b.transform.position.x > 1.1f && b.transform.position.y > 0.1f);
            DragObject3D.StopDrag(b);
            // StopDrag removes the DragObject3D component from that object alone.
            Assert.Null(b.GetComponent<DragObject3D>());
            start = cam.WorldToScreenPoint(a.transform.position);
            DragMouse(start, start + new Vector2(-100, 100));
            Assert.True(a.transform.position.x < -1.1f);
            // a is limited to X, so the upward part of its drag leaves y at exactly 0.
            Assert.Equal(0f, a.transform.position.y);
        }

        [Fact]
        public void RotateObject3DTurnsWithTheMouseAndStopRotateResetsOnlyItsObject()
        {
            NewMainCamera();
            GameObject a = Cube("a", new Vector3(-1, 0, 5)), b = Cube("b", new Vector3(1, 0, 5));
            // Both cubes get a RotateObject3D with the same argument, so one drag acts on both.
            RotateObject3D.StartRotate(a, 5);
            RotateObject3D.StartRotate(b, 5);
            // The drag starts away from both cubes and still turns b, so the rotation follows the
            // mouse without needing a hit on the object.
            DragMouse(new Vector2(100, 100), new Vector2(300, 100));
            Assert.NotEqual(Quaternion.identity, b.transform.rotation);
            var turned = a.transform.rotation;
            RotateObject3D.StopRotate(b);
            // Over 1.2 s StopRotate brings b back to identity and removes its component. a keeps
            // its turned rotation and its component.
            EngineHost.RunFor(1.2f);
            Assert.Equal(Quaternion.identity, b.transform.rotation);
            Assert.Null(b.GetComponent<RotateObject3D>());
            Assert.Equal(turned, a.transform.rotation);
            Assert.NotNull(a.GetComponent<RotateObject3D>());
            var c = Cube("c", new Vector3(0, 0, 5));
            c.transform.rotation = Quaternion.Euler(0, 90, 0);
            RotateObject3D.StartRotate(c, 5);
            // A zero-length drag leaves c at its preset yaw of 90 degrees, so starting a rotation
            // does not reset an existing orientation.
            DragMouse(new Vector2(100, 100), new Vector2(100, 100));
            Assert.Equal(90f, c.transform.eulerAngles.y, 1);
        }

        [Fact]
        public void ClickListenerByRayFiresOnceOrEachTimeForItsButtonAndNotThroughUI()
        {
            var cam = NewMainCamera();
            GameObject once = Cube("once", new Vector3(-1, 0, 5)), each = Cube("each", new Vector3(1, 0, 5)), right = Cube("right", new Vector3(0, 1, 5));
            var clicks = new List<string>();
            // Without AddTriggerFrequency the listener fires once. Callbacks may take the object's
            // name, the GameObject, or nothing.
            SingleClickBasedRay.CreateEvent(cam, once).AddCallback((string n) => clicks.Add(n)).AddListener();
            SingleClickBasedRay.CreateEvent(cam, each).AddCallback((GameObject g) => clicks.Add(g.name)).AddTriggerFrequency(EventTriggerFrequency.OnePoint).AddListener();
            SingleClickBasedRay.CreateEvent(cam, right).AddCallback(() => clicks.Add("right")).AddTriggerType(MouseClickType.RightClick).AddListener();
            Vector2 onOnce = cam.WorldToScreenPoint(once.transform.position), onEach = cam.WorldToScreenPoint(each.transform.position), onRight = cam.WorldToScreenPoint(right.transform.position);
            ClickWith(0, onOnce);
            ClickWith(0, onOnce);
            ClickWith(0, onEach);
            // A left click on the right-click target does nothing; only the right click that
            // follows fires it.
            ClickWith(0, onRight);
            ClickWith(1, onRight);
            // A click 300 pixels off the cubes hits none of them, so the list ends at once, each,
            // right.
            ClickWith(0, onOnce + new Vector2(300, 300));
            Assert.Equal(new[] { "once", "each", "right" }, clicks);
            // A 400 by 400 image is placed over each. The screen point is shifted by half the
            // screen size so the offset is measured from the screen centre.
            var cover = NewUI<Image>("cover", NewCanvas().transform, 400, 400);
            ((RectTransform)cover.transform).anchoredPosition = onEach - new Vector2(Screen.width, Screen.height) / 2;
            ClickWith(0, onEach);
            // The UI cover blocks the ray listener, so the count stays at three.
            Assert.Equal(3, clicks.Count);
            // A listener created with SkipUICheck fires even through the cover.
            SingleClickBasedRay.CreateEvent(cam, each).AddCallback(() => clicks.Add("through")).SkipUICheck().AddListener();
            ClickWith(0, onEach);
            Assert.Equal("through", clicks.Last());
        }

        [Fact]
        public void ClickListenersAreCountedAndRemoved()
        {
            var cam = NewMainCamera();
            GameObject a = Cube("a", new Vector3(-1, 0, 5)), b = Cube("b", new Vector3(1, 0, 5));
            int clicks = 0;
            SingleClickBasedRay.CreateEvent(cam, a).AddCallback(() => clicks++).AddListener();
            SingleClickBasedRay.CreateEvent(cam, a).AddCallback(() => clicks++).AddListener();
            SingleClickBasedRay.CreateEvent(cam, b).AddCallback(() => clicks++).AddListener();
            // Both listeners on a are counted; b's listener does not count toward a.
            Assert.Equal(2, SingleClickBasedRay.GetEventCount(a));
            // RemoveListener takes several objects and clears all of them, so neither cube reacts
            // to clicks afterwards.
            SingleClickBasedRay.RemoveListener(a, b);
            Assert.Equal(0, SingleClickBasedRay.GetEventCount(a));
            ClickWith(0, cam.WorldToScreenPoint(a.transform.position));
            ClickWith(0, cam.WorldToScreenPoint(b.transform.position));
            Assert.Equal(0, clicks);
            // An object that was never registered reports zero rather than failing.
            Assert.Equal(0, SingleClickBasedRay.GetEventCount(new GameObject("none")));
        }

        [Fact]
        public void MultiClickListenersAreAllRemovedForAnObject()
        {
            var cam = NewMainCamera();
            var a = Cube("a", new Vector3(0, 0, 5));
            int clicks = 0;
            var ray = new GameObject("clicks").AddComponent<MultiSingleClickBasedRay>();
            ray.CreateEvent(cam, a).AddCallback(() => clicks++).AddTriggerFrequency(EventTriggerFrequency.OnePoint).AddListener();
            // RemoveAllListener drops even a repeating OnePoint listener, so the later click
            // counts nothing.
            ray.RemoveAllListener(new[] { a });
            ClickWith(0, cam.WorldToScreenPoint(a.transform.position));
            Assert.Equal(0, clicks);
            AssertNoExceptions();
        }

        [Fact]
        public void EachObjectIsReportedOnceThenAllClickedOnce()
        {
            var cam = NewMainCamera();
            GameObject a = Cube("a", new Vector3(-1, 0, 5)), b = Cube("b", new Vector3(1, 0, 5));
            var seen = new List<string>();
            int all = 0;
            // The first callback fires on each object's first click only. The second fires once
            // every listed object has been clicked, so clicks a, a, b, b give seen = a, b and all
            // = 1.
            MultiObjClickListener.AddListener(new[] { a, b }, g => seen.Add(g.name), () => all++);
            foreach (var go in new[] { a, a, b, b }) ClickWith(0, cam.WorldToScreenPoint(go.transform.position));
            Assert.Equal(new[] { "a", "b" }, seen);
            Assert.Equal(1, all);
        }

        [Fact]
        public void RayCheckFindsWhatIsUnderTheMouseOnTheLayersAsked()
        {
            var cam = NewMainCamera();
            var onDefault = Cube("default", new Vector3(-1, 0, 5));
            var onEight = Cube("eight", new Vector3(1, 0, 5));
            // Layer 8 sets this cube apart for the layer-mask checks below.
            onEight.layer = 8;
            Vector2 p = cam.WorldToScreenPoint(onEight.transform.position);
            Input.SetMousePosition(p.x, p.y);
            EngineHost.Frame();
            // RayCheck without a camera argument hits the collider under the mouse, here the cube
            // on layer 8.
            Assert.True(RayHelper.RayCheck(out RaycastHit hit));
            Assert.Same(onEight.GetComponent<Collider>(), hit.collider);
            p = cam.WorldToScreenPoint(onDefault.transform.position);
            Input.SetMousePosition(p.x, p.y);
            EngineHost.Frame();
            Assert.Same(onDefault.transform, RayHelper.RayCheck(cam));
            // The mask 1 << 8 accepts only layer 8, so the default-layer cube under the mouse
            // yields null.
            Assert.Null(RayHelper.RayCheck(cam, 1 << 8));
        }

        [Fact]
        public void CursorIsSetWithOrWithoutTheEngine()
        {
            var hand = new Texture2D(8, 8) { name = "hand" };
            var pen = new Texture2D(8, 8) { name = "pen" };
            CursorHelper.SetCursor(hand);
            Assert.Same(hand, Cursor.current);
            Assert.Equal("hand", CursorHelper.name);
            // SetCursorTexOnly changes the helper's current texture but leaves the engine cursor
            // on hand.
            CursorHelper.SetCursorTexOnly(pen);
            Assert.Same(pen, CursorHelper.current);
            Assert.Same(hand, Cursor.current);
            CursorHelper.SetCursorName("drawing");
            Assert.Equal("drawing", CursorHelper.name);
            // Passing null clears the engine cursor and resets the helper's name to an empty
            // string.
            CursorHelper.SetCursor(null);
            Assert.Equal("", CursorHelper.name);
            Assert.Null(Cursor.current);
        }

        [Fact]
        public void OneObjectIsDroppedOntoTheNearestOfItsSpots()
        {
            var cam = NewMainCamera();
            var a = Cube("a", new Vector3(0, -1.5f, 5));
            var spots = new[] { new Vector3(-1, 1, 5), new Vector3(1, 1, 5) };
            GameObject dropped = null;
            // With one object and two spots, previews appear at both spots, and none of them has a
            // Collider.
            DragAndDrop.StartDragAndDrop(a, cam, spots, 0.3f, (GameObject g) => dropped = g);
            EngineHost.Frame();
            var previews = UnityEngine.Object.FindObjectsOfType<MeshRenderer>().Where(r => r.name == "a(Clone)").ToArray();
            Assert.Equal(2, previews.Length);
            Assert.All(previews, r => Assert.Null(r.GetComponent<Collider>()));
            // Releasing 0.1 units off spots[1] still places a on that spot, so a drop near a spot
            // counts.
            DragMouse(cam.WorldToScreenPoint(a.transform.position), cam.WorldToScreenPoint(spots[1] + new Vector3(0.1f, 0, 0)));
            Assert.Same(a, dropped);
            AssertNear(spots[1], a.transform.position);
            EngineHost.Frame();
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<MeshRenderer>(), r => r.name == "a(Clone)");
            // After the drop, no MonoBehaviour remains on a and the previews are gone one frame
            // later.
            Assert.Empty(a.GetComponents<MonoBehaviour>());
        }

        [Fact]
        public void DroppedObjectTakesTheSpotsAngleAndPreviewsLeaveOutNoCopyComponents()
        {
            var cam = NewMainCamera();
            var a = Cube("a", new Vector3(0, -1.5f, 5));
            var light = a.AddComponent<AudioSource>();
            bool done = false;
            // This overload takes a single spot, a target Euler angle, and components to leave off
            // the previews. a's AudioSource is kept off the clone but stays on a.
            DragAndDrop.StartDragAndDrop(a, cam, new Vector3(0, 1, 5), new Vector3(0, 45, 0), 0.3f, () => done = true, light);
            EngineHost.Frame();
            var preview = GameObject.Find("a(Clone)");
            Assert.Null(preview.GetComponent<AudioSource>());
            Assert.Equal(45f, preview.transform.localEulerAngles.y, 2);
            DragMouse(cam.WorldToScreenPoint(a.transform.position), cam.WorldToScreenPoint(new Vector3(0, 1, 5)));
            Assert.True(done);
            Assert.Equal(45f, a.transform.localEulerAngles.y, 2);
            Assert.NotNull(a.GetComponent<AudioSource>());
        }

        [Fact]
        public void WindowDragsInWorldSpaceAndStaysInsideItsCanvas()
        {
            var cam = NewMainCamera();
            // At a distance of 540 / tan 30° with the default 60° field of view, the
            // 1080-unit-high canvas exactly fills the view height.
            cam.transform.position = new Vector3(0, 0, -540 / Mathf.Tan(30 * Mathf.Deg2Rad));
            var canvas = NewCanvas();
            canvas.renderMode = RenderMode.WorldSpace;
            canvas.worldCamera = cam;
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1920, 1080);
            var panel = NewUI<Image>("window", canvas.transform, 400, 300);
            panel.gameObject.AddComponent<DragWindowInWorldSpace>();
            EngineHost.Frame();
            // Dragging from the screen centre by (200, 100) pixels moves the window to about (180,
            // 90).
            DragMouse(new Vector2(960, 540), new Vector2(1160, 640));
            AssertNear(new Vector3(180, 90, 0), panel.transform.position, 1f);
            DragMouse(new Vector2(1140, 630), new Vector2(1900, 630));
            // The second drag would carry the window past the right edge, so it stops at x = 960 -
            // 400/3, about 826.7.
            Assert.Equal(960 - 400 / 3f, panel.transform.position.x, 1);
        }

        [Fact]
        public void RotateAxisSpinsAboutItsAxisUntilStopped()
        {
            var spinner = new GameObject("spinner").AddComponent<RotateAxis>();
            // With 90 passed in, half a second leaves the x angle between 40 and 50, about 45.
            spinner.StartRotate(90);
            EngineHost.RunFor(0.5f);
            Assert.InRange(spinner.transform.localEulerAngles.x, 40f, 50f);
            spinner.StopRotate();
            var stopped = spinner.transform.localRotation;
            EngineHost.RunFor(0.2f);
            Assert.Equal(stopped, spinner.transform.localRotation);
        }

        [Fact]
        public void RotateControllerTurnsByAnAngleOverATimeOrStops()
        {
            GameObject a = new GameObject("a"), b = new GameObject("b");
            int done = 0;
            // a chains a second 90° turn from its completion callback and ends near 180. b is
            // stopped at 0.25 s near 45 and never calls its callback, so done = 1 comes from a's
            // second turn alone.
            RotateController.Rotate(a.transform, Vector3.up, 90, 0.5f, () => RotateController.Rotate(a.transform, Vector3.up, 90, 0.2f, () => done++));
            RotateController.Rotate(b.transform, Vector3.up, 90, 0.5f, () => done++);
            EngineHost.RunFor(0.25f);
            RotateController.StopRotate(b.transform);
            EngineHost.RunFor(0.8f);
            Assert.Equal(1, done);
            Assert.InRange(a.transform.eulerAngles.y, 178f, 194f);
            AssertNoExceptions();
            Assert.InRange(b.transform.eulerAngles.y, 30f, 60f);
        }

        private static InputField Field(string name, Transform parent, float y)
        {
            // The InputField sits on an Image so its rect can take the focusing click, and a Text
            // child is set as its textComponent.
            var field = NewUI<Image>(name, parent, 300, 40).gameObject.AddComponent<InputField>();
            field.transform.localPosition = new Vector3(0, y, 0);
            field.textComponent = NewUI<Text>("Text", field.transform);
            return field;
        }

        [Fact]
        public void TabAndShiftTabMoveBetweenFields()
        {
            var form = NewUI<RectTransform>("form", NewCanvas().transform, 400, 300);
            var fields = new[] { Field("name", form, 100), Field("password", form, 0), Field("code", form, -100) };
            // Each field gets an InputNavigator: Tab moves focus to the next field and Shift+Tab
            // moves it back.
            foreach (var f in fields) f.gameObject.AddComponent<InputNavigator>();
            ClickAt(Center((RectTransform)fields[0].transform));
            EngineHost.Frame();
            PressKey(KeyCode.Tab);
            EngineHost.Frame();
            Assert.True(fields[1].isFocused);
            Assert.False(fields[0].isFocused);
            // Shift is held through the Tab press and the frame after it, so the navigator sees
            // both keys together.
            Input.PressKey(KeyCode.LeftShift);
            PressKey(KeyCode.Tab);
            EngineHost.Frame();
            Input.ReleaseKey(KeyCode.LeftShift);
            Assert.True(fields[0].isFocused);
        }

        [Fact]
        public void ReturnOrKeypadEnterSubmits()
        {
            int submits = 0;
            InputFieldAuxiliary.RegisterSubmitEvent(() => submits++);
            PressKey(KeyCode.Return);
            PressKey(KeyCode.KeypadEnter);
            // After unregistering, the third Return is not counted, which leaves two submits.
            InputFieldAuxiliary.UnregisterSubmitEvent();
            PressKey(KeyCode.Return);
            Assert.Equal(2, submits);
        }

        [Fact]
        public void FieldListenersAreReplacedForValueChangeAndEndEdit()
        {
            var field = Field("name", NewCanvas().transform, 0);
            var seen = new List<string>();
            // A listener added directly is removed by RemoveThenAddListener_ValueChanged, so old
            // never appears in the list.
            field.onValueChanged.AddListener(v => seen.Add("old"));
            field.RemoveThenAddListener_ValueChanged(v => seen.Add("value " + v));
            field.RemoveThenAddListener_EndEdit(v => seen.Add("end " + v));
            ClickAt(Center((RectTransform)field.transform));
            EngineHost.Frame();
            // Typing w, u and a newline raises one value change per character, then end edit with
            // the full text.
            Input.Type("wu\n");
            EngineHost.Frame();
            Assert.Equal(new[] { "value w", "value wu", "end wu" }, seen);
            // Configured as the Windows editor, a null field makes the helper log its own name
            // instead of throwing.
            Application.Configure(RuntimePlatform.WindowsEditor, null, null);
            ((InputField)null).RemoveThenAddListener_EndEdit(v => { });
            Assert.Contains(EngineHost.Logs, l => l.Contains("RemoveThenAddListener_EndEdit"));
        }

        [Fact]
        public void FieldIsNullOrEmpty()
        {
            var field = Field("name", NewCanvas().transform, 0);
            Assert.True(field.IsNullOrEmpty());
            field.text = "wu";
            Assert.False(field.IsNullOrEmpty());
            // A null field reports false, not true.
            Assert.False(((InputField)null).IsNullOrEmpty());
        }
    }
}
