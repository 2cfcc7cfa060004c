/*
 * Drives the library's tween and timer APIs through the engine host's frame loop, and checks
 * positions, rotations, scales, colours, camera values, canvas-group state and callbacks at chosen
 * moments. Each test starts a tween or timer and advances simulated time with RunFor or RunUntil,
 * then asserts on the target. RunUntil's result is asserted true, so it reports whether its
 * condition came true within the time limit. Mid-tween checks use ranges rather than exact values
 * because frame steps need not land on the sample time; exact values are checked only after
 * completion. Several tests cover what happens to a second tween on the same target: it is refused
 * with a log, forced, or made to replace the first.
 */
using GarreBex.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The library's tweens and timers (UTween2, UGUITween, SmartTimer), run by the frame loop.</summary>
    public class TweensAndTimeTests : EngineTest
    {
        [Fact]
        public void SmartTimerFiresAfterItsTime()
        {
            // A 0.2 s one-shot timer must still be pending at 0.1 s and must fire within the
            // following second.
            bool fired = false;
            SmartTimer.Subscribe(0.2).OnComplete(() => fired = true).Start();
            EngineHost.RunFor(0.1f);
            Assert.False(fired);
            Assert.True(EngineHost.RunUntil(() => fired, 1f));
        }

        [Fact]
        public void UTween2MoveArrivesAndCompletes()
        {
            var go = new GameObject("mover");
            bool done = false;
            // A linear 0.3 s move to z = 5 is only about a third done after 0.1 s, so the wide 0.1
            // to 4.9 range avoids depending on exact frame timing.
            UTween2.DoMove(go, new Vector3(0, 0, 5), 0.3f, UTween2.MoveType.Linear, false, () => done = true);
            EngineHost.RunFor(0.1f);
            Assert.InRange(go.transform.position.z, 0.1f, 4.9f);
            Assert.True(EngineHost.RunUntil(() => done, 1f));
            AssertNear(new Vector3(0, 0, 5), go.transform.position);
            // The object initializer sets the nested transform's position, placing the parent at x
            // = 10.
            var parent = new GameObject("parent") { transform = { position = new Vector3(10, 0, 0) } };
            // With worldPositionStays false, the local position (0,0,5) is kept, so the world
            // position becomes (10,0,5).
            go.transform.SetParent(parent.transform, false);
            var target = new GameObject("target") { transform = { position = new Vector3(1, 2, 3) } };
            // The expected result (10,2,5) shows a 2-unit move along up from the reparented
            // position.
            go.DoMove(Vector3.up, 2, 0.1f, UTween2.MoveType.Linear, true);
            EngineHost.RunFor(0.2f);
            AssertNear(new Vector3(10, 2, 5), go.transform.position);
            // This overload takes a Transform target, so the move ends on target's world position
            // (1,2,3).
            UTween2.DoMove(go, target.transform, 0.1f, UTween2.MoveType.Linear, false);
            EngineHost.RunFor(0.2f);
            AssertNear(target.transform.position, go.transform.position);
        }

        [Fact]
        public void UTween2RotateToAQuaternionIsReplacedByTheNextOne()
        {
            var go = new GameObject("turner");
            bool first = false, second = false;
            UTween2.DoRotate(go, Quaternion.Euler(0, 90, 0), 0.3f, UTween2.MoveType.Linear, false, () => first = true);
            EngineHost.RunFor(0.1f);
            // The second rotation starts while the first is still running. The test expects it to
            // take over the target, so the first completion callback never runs.
            UTween2.DoRotate(go, Quaternion.Euler(0, -90, 0), 0.3f, UTween2.MoveType.Linear, false, () => second = true);
            Assert.True(EngineHost.RunUntil(() => second, 1f));
            EngineHost.RunFor(0.3f);
            Assert.False(first);
            // Euler -90 about y reads back from eulerAngles as 270, because Unity reports angles
            // in the 0 to 360 range.
            Assert.Equal(270f, go.transform.eulerAngles.y, 1);
        }

        [Fact]
        public void UGUITweenForcedMoveReplacesTheEarlierOne()
        {
            var canvas = new GameObject("Canvas", typeof(Canvas));
            var rect = new GameObject("panel", typeof(Image)).GetComponent<RectTransform>();
            rect.SetParent(canvas.transform, false);
            UGUITween.DoMove(rect, new Vector3(100, 0), 0.4f, null);
            // A second DoMove on a rect that already has a running move returns null and logs
            // "Tween Repetition", instead of queueing or replacing.
            Assert.Null(UGUITween.DoMove(rect, new Vector3(50, 0), 0.4f, null));
            Assert.Contains(EngineHost.Logs, l => l.Contains("Tween Repetition"));
            // ForceDoMove replaces the running 0.4 s move. After 0.6 s the rect must sit exactly
            // at the forced target, not at (100,0).
            UGUITween.ForceDoMove(rect, new Vector3(0, 200), 0.1f, null);
            EngineHost.RunFor(0.6f);
            Assert.Equal(new Vector2(0, 200), rect.anchoredPosition);
            bool chained = false;
            // Starting the next DoMove from the first one's completion callback must be accepted,
            // because the first tween has finished by then.
            UGUITween.DoMove(rect, new Vector3(10, 0), 0.1f, () => UGUITween.DoMove(rect, new Vector3(20, 0), 0.1f, () => chained = true));
            Assert.True(EngineHost.RunUntil(() => chained, 1f));
            // RemoveAllTweens is passed as a completion callback, so tweens are cleared from
            // inside the tween update while a scale tween is also running. The test only checks
            // that nothing throws.
            UGUITween.DoMove(rect, new Vector3(30, 0), 0.1f, UGUITween.RemoveAllTweens);
            UGUITween.DoScale(rect, Vector3.one * 2, 0.5f, null);
            EngineHost.RunFor(0.3f);
            AssertNoExceptions();
        }

        [Fact]
        public void UGUITweenWithAnExplicitStartRunsFromItEvenWhenAlreadyAtTheEnd()
        {
            var image = NewUI<Image>("image", NewCanvas().transform);
            var rect = (RectTransform)image.transform;
            rect.anchoredPosition = new Vector2(20, 0);
            bool faded = false, moved = false;
            // These overloads take an explicit start value. It is applied at once, as the asserts
            // right after show, even though the rect already sits at the end position (20,0).
            image.DoFade(0, 1, 0.2f, () => faded = true);
            rect.DoMove(new Vector3(-50, 0), new Vector3(20, 0), 0.2f, () => moved = true);
            Assert.Equal(0f, image.color.a);
            Assert.Equal(new Vector2(-50, 0), rect.anchoredPosition);
            Assert.True(EngineHost.RunUntil(() => faded && moved, 1f));
            Assert.Equal(1f, image.color.a);
            Assert.Equal(new Vector2(20, 0), rect.anchoredPosition);
            // A move to the position the rect already holds returns null, unlike the
            // explicit-start call above.
            Assert.Null(rect.DoMove(new Vector3(20, 0), 0.2f, null));
        }

        [Fact]
        public void UTween2RotatesByEulerAnglesFromAGivenStart()
        {
            var go = new GameObject("turner");
            bool done = false;
            // The start angle (0,10,0) is applied immediately, before any frame runs, and the
            // tween ends at 90 degrees about y.
            go.transform.DoRotate(new Vector3(0, 10, 0), new Vector3(0, 90, 0), 0.2f, UTween2.MoveType.Linear, true, true, () => done = true);
            Assert.Equal(10f, go.transform.localEulerAngles.y, 3);
            Assert.True(EngineHost.RunUntil(() => done, 1f));
            Assert.Equal(90f, go.transform.localEulerAngles.y, 2);
        }

        [Fact]
        public void UTween2ScalesFromAGivenStart()
        {
            var go = new GameObject("grower");
            bool done = false;
            // At the 0.2 s midpoint of a 0.4 s linear scale from 0 to 2, x is about 1.0, which the
            // range 0.6 to 1.4 brackets.
            UTween2.DoScale(go, Vector3.zero, Vector3.one * 2, 0.4f, UTween2.MoveType.Linear, () => done = true);
            Assert.Equal(Vector3.zero, go.transform.localScale);
            EngineHost.RunFor(0.2f);
            Assert.InRange(go.transform.localScale.x, 0.6f, 1.4f);
            Assert.True(EngineHost.RunUntil(() => done, 1f));
            Assert.Equal(Vector3.one * 2, go.transform.localScale);
        }

        [Fact]
        public void UTween2ColoursMaterialsOfAnObjectItsChildrenOrAnArray()
        {
            var root = Model("root");
            var child = Model("child", root.transform);
            // The three calls cover one object's own renderer with a colour, a child with an alpha
            // only, and a loose material array with one alpha per element.
            root.DoMaterialColor(Color.red, 0.1f, UTween2.MoveType.Linear);
            child.DoMaterialColor(0.25f, 0.1f, UTween2.MoveType.Linear, true);
            var loose = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("Standard")) };
            bool arrayDone = false;
            loose.DoMaterialColor(new[] { 0.5f, 0f }, 0.1f, UTween2.MoveType.Linear, () => arrayDone = true);
            Assert.True(EngineHost.RunUntil(() => arrayDone, 1f));
            // The extra 0.1 s lets the root and child tweens, which have no callbacks, finish too.
            EngineHost.RunFor(0.1f);
            Assert.Equal(Color.red, root.GetComponent<Renderer>().material.color);
            Assert.Equal(0.25f, child.GetComponent<Renderer>().material.color.a, 3);
            Assert.Equal(new[] { 0.5f, 0f }, new[] { loose[0].color.a, loose[1].color.a });
        }

        [Fact]
        public void UTween2FadesARendererTreeWithItsShader()
        {
            var root = Model("root");
            var child = Model("child", root.transform);
            bool done = false;
            // Fading the root also reaches the child's renderer. The assertions show its shader
            // switched to "Transparent/Diffuse" and its alpha at 0.
            root.transform.DoFade(1, 0, 0.2f, UTween2.MoveType.Linear, () => done = true);
            Assert.True(EngineHost.RunUntil(() => done, 1f));
            var material = child.GetComponent<Renderer>().material;
            Assert.Equal("Transparent/Diffuse", material.shader.name);
            Assert.Equal(0f, material.color.a);
        }

        [Fact]
        public void UTween2AnimatesCameraRectFieldOfViewAndOrthoSize()
        {
            var cam = NewMainCamera();
            int done = 0;
            cam.DoCamRect(new Rect(0, 0, 0.5f, 1), 0.1f, UTween2.MoveType.Linear, () => done++);
            cam.DoCamFov(30, 0.1f, UTween2.MoveType.Linear, () => done++);
            // DoCameraOrtho takes a start and an end, so the orthographic size runs from 2 to 8.
            // The counter reaches 3 only when all three camera tweens have called back.
            cam.transform.DoCameraOrtho(2, 8, 0.1f, UTween2.MoveType.Linear, () => done++);
            Assert.True(EngineHost.RunUntil(() => done == 3, 1f));
            Assert.Equal(new Rect(0, 0, 0.5f, 1), cam.rect);
            Assert.Equal(30f, cam.fieldOfView);
            Assert.Equal(8f, cam.orthographicSize);
        }

        [Fact]
        public void UTween2EasingShapesTheProgress()
        {
            var movers = new System.Collections.Generic.Dictionary<UTween2.MoveType, GameObject>();
            // Each easing type gets its own object moving one unit along x in 1 s, so the
            // positions at 0.25 s can be compared.
            foreach (var type in new[] { UTween2.MoveType.Liner, UTween2.MoveType.Sin, UTween2.MoveType.QuadInOut })
            {
                movers[type] = new GameObject(type.ToString());
                UTween2.DoMove(movers[type], Vector3.right, 1f, type);
            }
            EngineHost.RunFor(0.25f);
            // Linear progress at t = 0.25 is 0.25. A quarter-sine curve gives sin(0.25·π/2) ≈
            // 0.38, and an in-out quadratic gives 2·0.25² = 0.125; the ranges bracket these
            // values.
            Assert.InRange(movers[UTween2.MoveType.Linear].transform.position.x, 0.21f, 0.29f);
            Assert.InRange(movers[UTween2.MoveType.Sin].transform.position.x, 0.34f, 0.42f);
            Assert.InRange(movers[UTween2.MoveType.QuadInOut].transform.position.x, 0.09f, 0.16f);
        }

        [Fact]
        public void UTween2StoppedTweensStayWhereTheyAreAndNeverCallBack()
        {
            GameObject a = new GameObject("a"), b = new GameObject("b"), c = new GameObject("c");
            int calls = 0;
            UTween2.DoMove(a, Vector3.right, 0.4f, UTween2.MoveType.Linear, false, () => calls++);
            var path = UTween2.DoMove(b, Vector3.right, 0.4f, UTween2.MoveType.Linear, false, () => calls++);
            UTween2.DoScale(c, Vector3.zero, 0.4f, UTween2.MoveType.Linear, () => calls++);
            EngineHost.RunFor(0.1f);
            // Remove stops by object, and RemovePath stops by the handle that DoMove returned.
            UTween2.Remove(a);
            UTween2.RemovePath(path);
            // a's x is captured after removal. It must not change in later frames, showing the
            // stopped tween doesn't snap to its end.
            float x = a.transform.position.x;
            EngineHost.RunFor(0.1f);
            // c is stopped by RemoveAllTweens at about 0.2 s of 0.4, so its scale stays near 0.5
            // rather than reaching 0. None of the three callbacks ever runs.
            UTween2.RemoveAllTweens();
            EngineHost.RunFor(0.4f);
            Assert.Equal(0, calls);
            Assert.Equal(x, a.transform.position.x);
            Assert.InRange(b.transform.position.x, 0.1f, 0.9f);
            Assert.InRange(c.transform.localScale.x, 0.1f, 0.9f);
        }

        [Fact]
        public void UGUITweenMovesTheAnchoredPosition()
        {
            var rect = (RectTransform)NewUI<Image>("panel", NewCanvas().transform).transform;
            int calls = 0;
            rect.DoMove(new Vector3(100, 50), 0.4f, () => calls++);
            EngineHost.RunFor(0.2f);
            // At 0.2 s of a 0.4 s move to x = 100, x is near 50, so 30 to 70 allows for frame
            // timing.
            Assert.InRange(rect.anchoredPosition.x, 30f, 70f);
            EngineHost.RunFor(0.4f);
            Assert.Equal(new Vector2(100, 50), rect.anchoredPosition);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void UGUITweenRotatesByAnglesOrToARotation()
        {
            var canvas = NewCanvas();
            RectTransform a = (RectTransform)NewUI<Image>("a", canvas.transform).transform, b = (RectTransform)NewUI<Image>("b", canvas.transform).transform;
            // DoAngle accepts either Euler angles or a Quaternion, checked here through the
            // resulting local z angle.
            a.DoAngle(new Vector3(0, 0, 90), 0.1f, null);
            b.DoAngle(Quaternion.Euler(0, 0, 45), 0.1f, null);
            EngineHost.RunFor(0.3f);
            Assert.Equal(90f, a.localEulerAngles.z, 2);
            Assert.Equal(45f, b.localEulerAngles.z, 2);
        }

        [Fact]
        public void UGUITweenScales()
        {
            var rect = (RectTransform)NewUI<Image>("panel", NewCanvas().transform).transform;
            bool done = false;
            // The explicit start scale zero is applied immediately, before the first frame.
            rect.DoScale(Vector3.zero, Vector3.one * 1.5f, 0.1f, () => done = true);
            Assert.Equal(Vector3.zero, rect.localScale);
            Assert.True(EngineHost.RunUntil(() => done, 1f));
            Assert.Equal(Vector3.one * 1.5f, rect.localScale);
        }

        [Fact]
        public void UGUITweenFadesACanvasGroupAndItsInput()
        {
            var rect = (RectTransform)NewUI<Image>("panel", NewCanvas().transform).transform;
            bool shown = false, hidden = false;
            // DoFade on a RectTransform works through a CanvasGroup. While it fades in from 0 the
            // group is not interactable, and it becomes interactable and raycast-blocking at alpha
            // 1.
            rect.DoFade(0, 1, 0.1f, () => shown = true);
            var group = rect.GetComponent<CanvasGroup>();
            Assert.False(group.interactable);
            Assert.True(EngineHost.RunUntil(() => shown, 1f));
            Assert.True(group.interactable && group.blocksRaycasts && group.alpha == 1);
            rect.DoFade(1, 0, 0.1f, () => hidden = true);
            Assert.True(EngineHost.RunUntil(() => hidden, 1f));
            Assert.False(group.blocksRaycasts);
            // A fade from 0 to 0 returns null and must not switch raycast blocking back on.
            Assert.Null(rect.DoFade(0, 0, 0.1f, null));
            Assert.False(group.blocksRaycasts);
        }

        [Fact]
        public void UGUITweenSizes()
        {
            var rect = (RectTransform)NewUI<Image>("panel", NewCanvas().transform, 100, 40).transform;
            bool done = false;
            rect.DoSize(new Vector2(300, 80), 0.1f, () => done = true);
            Assert.True(EngineHost.RunUntil(() => done, 1f));
            Assert.Equal(new Vector2(300, 80), rect.rect.size);
        }

        [Fact]
        public void UGUITweenClearsATextAfterItsTime()
        {
            var text = NewUI<Text>("hint", NewCanvas().transform);
            text.text = "点击继续";
            bool done = false;
            text.DoClear(0.2f, () => done = true);
            EngineHost.RunFor(0.1f);
            // The text is unchanged halfway through the 0.2 s delay and is cleared only when the
            // timer completes. The ?? "" check accepts either null or an empty string.
            Assert.Equal("点击继续", text.text);
            Assert.True(EngineHost.RunUntil(() => done, 1f));
            Assert.Equal("", text.text ?? "");
        }

        [Fact]
        public void UGUITweensAreStoppedByTweenElementOrAll()
        {
            var canvas = NewCanvas();
            var image = NewUI<Image>("image", canvas.transform);
            RectTransform a = (RectTransform)image.transform, b = (RectTransform)NewUI<Image>("b", canvas.transform).transform;
            int calls = 0;
            var move = a.DoMove(new Vector3(100, 0), 0.3f, () => calls++);
            a.DoScale(Vector3.one * 2, 0.3f, () => calls++);
            image.DoColor(Color.red, 0.3f, () => calls++);
            b.DoMove(new Vector3(0, 100), 0.3f, () => calls++);
            EngineHost.RunFor(0.1f);
            // Tweens are removed three ways: by the returned tween handle, by the RectTransform,
            // and by the Image.
            UGUITween.RemoveTween(move);
            UGUITween.RemoveTween(a);
            UGUITween.RemoveTween(image);
            // b still accepts a scale tween while its move is running, so the one-tween-per-target
            // refusal depends on the kind of tween.
            Assert.NotNull(b.DoScale(Vector3.zero, 0.3f, () => calls++));
            UGUITween.RemoveAllTweens();
            EngineHost.RunFor(0.4f);
            Assert.Equal(0, calls);
            // RemoveAllTweens stops b's move partway, so y stays between the start and the 100
            // target, and no callback fires.
            Assert.InRange(b.anchoredPosition.y, 1f, 99f);
        }

        [Fact]
        public void SmartTimerRepeatsAtItsInterval()
        {
            int ticks = 0;
            bool done = false;
            // A 0.5 s timer ticking every 0.1 s gives 5 updates. Allowing 6 covers a tick landing
            // on the same frame as completion.
            SmartTimer.Subscribe(0.5, 0.1).OnUpdate(() => ticks++).OnComplete(() => done = true).Start();
            Assert.True(EngineHost.RunUntil(() => done, 2f));
            Assert.InRange(ticks, 5, 6);
        }

        [Fact]
        public void SmartTimerPausedGivesNoCallbacksUntilResumed()
        {
            int ticks = 0;
            bool done = false;
            var timer = SmartTimer.Subscribe(0.3, 0.05).OnUpdate(() => ticks++).OnComplete(() => done = true);
            // Subscribe alone doesn't run the timer: no updates arrive until Start is called.
            EngineHost.RunFor(0.2f);
            Assert.Equal(0, ticks);
            timer.Start();
            EngineHost.RunFor(0.1f);
            timer.Pause();
            int seen = ticks;
            EngineHost.RunFor(0.3f);
            Assert.Equal(seen, ticks);
            Assert.False(done);
            timer.Start();
            // The test expects completion within two frames of resuming, even though only about
            // 0.1 s of the 0.3 s ran while started.
            EngineHost.Frame();
            EngineHost.Frame();
            Assert.True(done);
        }

        [Fact]
        public void SmartTimersAreDestroyedOneOrAll()
        {
            int fired = 0;
            var one = SmartTimer.Subscribe(0.1).OnComplete(() => fired++).Start();
            Assert.True(SmartTimer.DestroyTimeEvent(one));
            // Destroying the same timer a second time returns false.
            Assert.False(SmartTimer.DestroyTimeEvent(one));
            SmartTimer.Subscribe(0.1).OnComplete(() => fired++).Start();
            SmartTimer.Subscribe(0.2).OnComplete(() => fired++).Start();
            // DestoryAllTimerEvent cancels both started timers, so neither completion runs during
            // the next 0.4 s.
            SmartTimer.DestoryAllTimerEvent();
            EngineHost.RunFor(0.4f);
            Assert.Equal(0, fired);
            var far = SmartTimer.Subscribe(10).Start();
            // The 10 s timer is destroyed from another timer's completion callback, which must not
            // disturb the 0.3 s timer that brings fired to 1.
            SmartTimer.Subscribe(0.1).OnComplete(() => SmartTimer.DestroyTimeEvent(far)).Start();
            SmartTimer.Subscribe(0.3).OnComplete(() => fired++).Start();
            Assert.True(EngineHost.RunUntil(() => fired == 1, 1f));
        }

        [Fact]
        public void SmartTimerReportsElapsedAndRemainingTime()
        {
            int elapsed = -1, remaining = -1;
            SmartTimer.Subscribe(1, 0.05).OnUpdate(e => { elapsed = e.elapsedMilliSecond; remaining = e.surplusMilliSecond; }).Start();
            EngineHost.RunFor(0.5f);
            Assert.InRange(elapsed, 350, 1000);
            // For a 1 s timer, elapsed plus remaining milliseconds should total about 1000, within
            // ±20.
            Assert.InRange(elapsed + remaining, 980, 1020);
        }
    }
}
