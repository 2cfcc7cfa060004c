using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The extension families on GameObject, Transform and Component, and the small value extensions.</summary>
    public class ExtensionsTests : EngineTest
    {
        [Fact]
        public void CloneCopiesTheHierarchyWithItsComponentSettings()
        {
            var parent = new GameObject("parent");
            var source = new GameObject("door", typeof(BoxCollider), typeof(MeshRenderer));
            source.transform.SetParent(parent.transform);
            source.transform.localPosition = new Vector3(1, 2, 3);
            var box = source.GetComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0, 1, 0);
            box.size = new Vector3(2, 2, 2);
            source.GetComponent<MeshRenderer>().enabled = false;
            new GameObject("handle").transform.SetParent(source.transform);
            var copy = source.Clone();
            Assert.NotSame(source, copy);
            Assert.Same(parent.transform, copy.transform.parent);
            AssertNear(new Vector3(1, 2, 3), copy.transform.localPosition);
            Assert.NotNull(copy.transform.Find("handle"));
            var copied = copy.GetComponent<BoxCollider>();
            Assert.True(copied.isTrigger);
            Assert.Equal(new Vector3(0, 1, 0), copied.center);
            Assert.Equal(new Vector3(2, 2, 2), copied.size);
            Assert.False(copy.GetComponent<MeshRenderer>().enabled);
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
