using GarreBex.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The 003 jobs the game rests on, driven through the engine's frame loop.</summary>
    public class LibraryCoreTests : EngineTest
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
        public void TransformExtensionSetsWorldPoseUnderRotatedParent()
        {
            var parent = new GameObject("parent");
            parent.transform.eulerAngles = new Vector3(0, 90, 0);
            parent.transform.position = new Vector3(1, 0, 0);
            var child = new GameObject("child").transform;
            child.SetParent(parent.transform, false);
            child.SetPosition(new Vector3(1, 0, 2)).SetEulerAngles(0, 90, 0);
            AssertNear(new Vector3(-2, 0, 0), child.localPosition);
            AssertNear(Vector3.zero, child.localEulerAngles);
        }

        [Fact]
        public void GameObjectExtensionsShowHideAndLayer()
        {
            var root = new GameObject("root");
            var child = new GameObject("child");
            child.transform.SetParent(root.transform);
            root.SetLayerUnderThis("UI");
            Assert.Equal(5, child.layer);
            child.Hide();
            Assert.False(child.activeSelf);
            child.ShowDelay(0.1f);
            Assert.False(child.activeSelf);
            Assert.True(EngineHost.RunUntil(() => child.activeSelf, 1f));
            Assert.Equal("root/child", child.GetHierarchyPath());
        }

        [Fact]
        public void ComponentExtensionsChainOnTheTransform()
        {
            var renderer = new GameObject("box").AddComponent<MeshRenderer>();
            renderer.SetLocalPosition(1, 2, 3).SetLocalScale(2f);
            AssertNear(new Vector3(1, 2, 3), renderer.transform.localPosition);
            AssertNear(Vector3.one * 2, renderer.transform.localScale);
            Assert.Throws<System.ArgumentNullException>(() => ((MeshRenderer)null).SetLocalPosition(0, 0, 0));
        }
    }
}
