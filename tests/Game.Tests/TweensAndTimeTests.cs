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
            UTween2.DoMove(go, new Vector3(0, 0, 5), 0.3f, UTween2.MoveType.Linear, false, () => done = true);
            EngineHost.RunFor(0.1f);
            Assert.InRange(go.transform.position.z, 0.1f, 4.9f);
            Assert.True(EngineHost.RunUntil(() => done, 1f));
            AssertNear(new Vector3(0, 0, 5), go.transform.position);
        }

        [Fact]
        public void UTween2RotateToAQuaternionIsReplacedByTheNextOne()
        {
            var go = new GameObject("turner");
            bool first = false, second = false;
            UTween2.DoRotate(go, Quaternion.Euler(0, 90, 0), 0.3f, UTween2.MoveType.Linear, false, () => first = true);
            EngineHost.RunFor(0.1f);
            UTween2.DoRotate(go, Quaternion.Euler(0, -90, 0), 0.3f, UTween2.MoveType.Linear, false, () => second = true);
            Assert.True(EngineHost.RunUntil(() => second, 1f));
            EngineHost.RunFor(0.3f);
            Assert.False(first);
            Assert.Equal(270f, go.transform.eulerAngles.y, 1);
        }

        [Fact]
        public void UGUITweenForcedMoveReplacesTheEarlierOne()
        {
            var canvas = new GameObject("Canvas", typeof(Canvas));
            var rect = new GameObject("panel", typeof(Image)).GetComponent<RectTransform>();
            rect.SetParent(canvas.transform, false);
            UGUITween.DoMove(rect, new Vector3(100, 0), 0.4f, null);
            UGUITween.ForceDoMove(rect, new Vector3(0, 200), 0.1f, null);
            EngineHost.RunFor(0.6f);
            Assert.Equal(new Vector2(0, 200), rect.anchoredPosition);
        }

        [Fact]
        public void UGUITweenWithAnExplicitStartRunsFromItEvenWhenAlreadyAtTheEnd()
        {
            var image = NewUI<Image>("image", NewCanvas().transform);
            var rect = (RectTransform)image.transform;
            rect.anchoredPosition = new Vector2(20, 0);
            bool faded = false, moved = false;
            image.DoFade(0, 1, 0.2f, () => faded = true);
            rect.DoMove(new Vector3(-50, 0), new Vector3(20, 0), 0.2f, () => moved = true);
            Assert.Equal(0f, image.color.a);
            Assert.Equal(new Vector2(-50, 0), rect.anchoredPosition);
            Assert.True(EngineHost.RunUntil(() => faded && moved, 1f));
            Assert.Equal(1f, image.color.a);
            Assert.Equal(new Vector2(20, 0), rect.anchoredPosition);
            Assert.Null(rect.DoMove(new Vector3(20, 0), 0.2f, null));
        }
    }
}
