/*
 * Checks the extension methods on GameObject, Transform and Component, plus the small helpers for
 * vectors, arrays, particles, actions and toggles, by building small scenes and asserting on the
 * resulting poses, activity, layers and lookups. Three builders feed most tests: Tree gives a
 * fixed four-object hierarchy, At gives a root object at a world point, and ChildOfMovedParent
 * gives a child whose world pose differs from its local one. Delayed and destroying calls only
 * take effect as frames run, so those tests advance time with EngineHost.RunFor or poll with
 * EngineHost.RunUntil, which returns false if its limit runs out first.
 */
using System;
using System.Linq;
using GarreBex.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The extension families on GameObject, Transform and Component, and the small value extensions.</summary>
    public class ExtensionsTests : EngineTest
    {
        /// <summary>root / a / leaf, and root / b (inactive), each a box with a renderer.</summary>
        private static GameObject Tree()
        {
            // The root and each child get a MeshRenderer, so the renderer tests have one renderer
            // per object to switch.
            var root = new GameObject("root", typeof(MeshRenderer));
            var a = new GameObject("a", typeof(MeshRenderer));
            a.transform.SetParent(root.transform);
            // Only leaf carries a BoxCollider; Find<BoxCollider> and the component-destroy tests
            // rely on that.
            new GameObject("leaf", typeof(MeshRenderer), typeof(BoxCollider)).transform.SetParent(a.transform);
            var b = new GameObject("b", typeof(MeshRenderer));
            b.transform.SetParent(root.transform);
            // b is switched off so that lookups and visits can be checked for whether they reach
            // inactive objects.
            b.SetActive(false);
            return root;
        }

        /// <summary>
        /// The nested initializer sets the world position on the new root object's transform, so
        /// with no parent the world and local positions are the same.
        /// </summary>
        private static GameObject At(string name, float x, float y, float z) => new GameObject(name) { transform = { position = new Vector3(x, y, z) } };

        /// <summary>A parent moved, turned a quarter about y and scaled by 2, with a child under it.</summary>
        private static Transform ChildOfMovedParent()
        {
            // The parent's world pose becomes position (1,0,0), a 90 degree turn about y and scale
            // 2, so a child's world point is local rotated by 90 degrees, doubled, then moved by
            // (1,0,0).
            var parent = At("parent", 1, 0, 0);
            parent.transform.eulerAngles = new Vector3(0, 90, 0);
            parent.transform.localScale = Vector3.one * 2;
            var child = new GameObject("child").transform;
            // Passing false keeps the child's local pose at identity, so it starts at the parent's
            // world pose.
            child.SetParent(parent.transform, false);
            return child;
        }

        // ----------------------------------------------------------------- GameObject

        [Fact]
        public void GameObjectLocalPoseIsSetPerAxisAndReset()
        {
            var go = ChildOfMovedParent().gameObject;
            // Each setter returns the object, so they chain; SetLocalScale(3) is uniform and
            // SetLocalScaleZ(1) then changes only z, giving (3,3,1).
            go.SetLocalPosition(1, 2, 3).SetLocalPositionY(5).SetLocalEulerAngles(0, 90).SetLocalScale(3).SetLocalScaleZ(1);
            Assert.Equal(new Vector3(1, 5, 3), go.GetLocalPosition());
            // Euler angles read back from a rotation can differ by float error, so this compares
            // within a tolerance.
            AssertNear(new Vector3(0, 90, 0), go.GetLocalEulerAngles());
            Assert.Equal(new Vector3(3, 3, 1), go.GetLocalScale());
            // HideByScale hides the object by setting its local scale to zero; it stays active.
            go.HideByScale();
            Assert.Equal(Vector3.zero, go.GetLocalScale());
            go.LocalIdentity();
            Assert.Equal(Vector3.zero, go.GetLocalPosition());
            Assert.Equal(Quaternion.identity, go.GetLocalRotation());
            Assert.Equal(Vector3.one, go.GetLocalScale());
            // The non-graceful setter is expected to throw on a null object instead of returning
            // null.
            Assert.Throws<ArgumentNullException>(() => ((GameObject)null).SetLocalPosition(Vector3.zero));
        }

        [Fact]
        public void GameObjectWorldPoseIsSetUnderAMovedTurnedScaledParent()
        {
            var go = ChildOfMovedParent().gameObject;
            // Worked example: world (1,0,2) minus the parent's (1,0,0) is (0,0,2); undoing the 90
            // degree turn about y gives (-2,0,0), and dividing by scale 2 gives local (-1,0,0).
            go.SetPosition(1, 0, 2).SetEulerAngles(0, 90, 0);
            AssertNear(new Vector3(-1, 0, 0), go.GetLocalPosition());
            AssertNear(new Vector3(1, 0, 2), go.GetPosition());
            // A world yaw of 90 under a parent already turned 90 leaves a local yaw of 0.
            AssertNear(Vector3.zero, go.GetLocalEulerAngles());
            go.SetPositionX(3).SetEulerAnglesY(180);
            AssertNear(new Vector3(3, 0, 2), go.GetPosition());
            AssertNear(new Vector3(0, 180, 0), go.GetEulerAngles());
            go.Identity();
            Assert.Equal(Vector3.zero, go.GetPosition());
            // Rotations are compared by the angle between them, within three decimals, rather than
            // by exact quaternion equality.
            Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, go.GetRotation()), 3);
        }

        [Fact]
        public void AddPositionAndAddAngleGiveTheSumWithoutMoving()
        {
            var go = ChildOfMovedParent().gameObject;
            go.transform.localPosition = new Vector3(1, 0, 0);
            // With the default flag the sum uses the local position: (1,0,0) plus up is (1,1,0).
            AssertNear(new Vector3(1, 1, 0), go.AddPosition(Vector3.up));
            AssertNear(go.transform.position + Vector3.up, go.AddPosition(Vector3.up, false));
            // With false the sum uses world angles: the parent's 90 degrees plus 10 gives 100.
            AssertNear(new Vector3(0, 100, 0), go.AddAngle(new Vector3(0, 10, 0), false));
            // The object must still sit where it was, since AddPosition and AddAngle only return
            // the sum.
            AssertNear(new Vector3(1, 0, 0), go.transform.localPosition);
        }

        [Fact]
        public void ShowAndHideOneManyAndGracefully()
        {
            GameObject a = new GameObject("a"), b = new GameObject("b");
            Assert.Same(a, a.Hide());
            Assert.False(a.activeSelf);
            new[] { a, b }.Show();
            Assert.True(a.activeSelf && b.activeSelf);
            // The null entry in the array is expected to be skipped instead of stopping the loop
            // or throwing.
            new[] { a, null, b }.Hide();
            Assert.False(a.activeSelf || b.activeSelf);
            // The graceful form returns null for a null object and writes a log naming the method,
            // instead of throwing.
            Assert.Null(((GameObject)null).ShowGracefully());
            Assert.Contains(EngineHost.Logs, l => l.Contains("GameObjectExtensions.ShowGracefully"));
            var e = Assert.Throws<ArgumentNullException>(() => ((GameObject)null).Show());
            // The non-graceful Show throws, and its message names the method and the null
            // argument.
            Assert.Contains("GameObjectExtensions.Show: go is null", e.Message);
        }

        [Fact]
        public void ShowAndHideAfterADelay()
        {
            var go = new GameObject("go");
            go.Hide().ShowDelay(0.2f);
            // At 0.1 seconds the 0.2 second delay hasn't run out, so the object is still hidden.
            EngineHost.RunFor(0.1f);
            Assert.False(go.activeSelf);
            // RunUntil keeps running frames until the condition holds, returning false if one
            // second passes first.
            Assert.True(EngineHost.RunUntil(() => go.activeSelf, 1f));
            go.HideDelayGracefully(0.1f);
            Assert.True(EngineHost.RunUntil(() => !go.activeSelf, 1f));
            // The delayed graceful hide also returns null for a null object instead of throwing.
            Assert.Null(((GameObject)null).HideDelayGracefully(0.1f));
        }

        [Fact]
        public void ChildrenAndRenderersUnderThisAreShownAndHidden()
        {
            var root = Tree();
            root.HideChildren();
            // HideChildren deactivates only the direct children a and b.
            Assert.All(root.GetChildren(), c => Assert.False(c.activeSelf));
            // leaf's own active flag stays on; it is hidden only because its parent a is off.
            Assert.True(root.FindGo("leaf").activeSelf);
            root.ShowChildren();
            root.HideRendererUnderThis();
            // Renderers under this include the root's own renderer as well as those of a and leaf.
            Assert.All(root.GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
            root.ShowRendererUnderThisDelay(0.1f);
            Assert.True(EngineHost.RunUntil(() => root.FindGo("leaf").GetComponent<Renderer>().enabled, 1f));
        }

        [Fact]
        public void LayerIsSetByIndexOrNameAndUnderThis()
        {
            var root = Tree();
            // Setting the layer by index changes only this object; the check on leaf below shows
            // the children keep layer 0.
            root.SetLayer(3);
            Assert.Equal(3, root.layer);
            Assert.Equal(0, root.FindGo("leaf").layer);
            // The named layer covers the whole subtree, inactive b included; "UI" is the built-in
            // layer 5.
            root.SetLayerUnderThis("UI");
            Assert.All(root.GetComponentsInChildren<Transform>(true), t => Assert.Equal(5, t.gameObject.layer));
            // "Ignore Raycast" is the built-in layer 2.
            root.SetLayer("Ignore Raycast");
            Assert.Equal(2, root.layer);
        }

        [Fact]
        public void HierarchyPathRunsFromTheRoot()
        {
            var leaf = Tree().FindGo("leaf");
            Assert.Equal("root/a/leaf", leaf.GetHierarchyPath());
            // Passing false reverses the path so it starts at this object and ends at the root.
            Assert.Equal("leaf/a/root", leaf.GetHierarchyPath(false));
            Assert.Equal("root/a/leaf", leaf.GetObjectPath());
        }

        [Fact]
        public void SyncTransformTakesTheTargetsWorldPoseAndKeepsItsParent()
        {
            var target = ChildOfMovedParent();
            target.localPosition = new Vector3(0, 0, 1);
            target.localEulerAngles = new Vector3(0, 30, 0);
            // go is placed under a holder at (5,5,5) so the test can see that syncing doesn't
            // reparent it.
            var holder = At("holder", 5, 5, 5);
            var go = new GameObject("go");
            go.transform.SetParent(holder.transform);
            go.SyncTransform(target);
            Assert.Same(holder.transform, go.transform.parent);
            AssertNear(target.position, go.transform.position);
            // go takes the target's world pose while keeping its own parent, so its local values
            // differ from the target's.
            AssertNear(target.eulerAngles, go.transform.eulerAngles);
        }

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
            // The copy is expected to land under the same parent, with the same local position,
            // children and component settings, including the disabled renderer.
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
            // Cloning null returns null instead of throwing.
            Assert.Null(((GameObject)null).Clone());
        }

        [Fact]
        public void DestroyAllChildrenRemovesThemAtTheEndOfTheFrame()
        {
            var root = Tree();
            root.DestroyAllChildren();
            // Destroy only takes effect at the end of the frame, so both children are still there
            // right after the call.
            Assert.Equal(2, root.transform.childCount);
            EngineHost.Frame();
            Assert.Equal(0, root.transform.childCount);
            // Only the children go; the root itself must survive.
            Assert.True(root);
        }

        [Fact]
        public void DestroyObjectAndComponentCallBackOnceGone()
        {
            var root = Tree();
            var leaf = root.FindGo("leaf");
            bool objectGone = false, componentGone = false;
            // Each callback records whether the thing is really gone when it runs, so the test
            // fails if a callback fires before the destroy completes.
            leaf.DestroyComponent<BoxCollider>(() => componentGone = leaf.GetComponent<BoxCollider>() == null);
            root.FindGo("a").DestroyObject(() => objectGone = root.FindGo("a") == null);
            Assert.True(EngineHost.RunUntil(() => objectGone && componentGone, 1f));
        }

        [Fact]
        public void ChildrenAreFoundByNameOrPath()
        {
            var root = Tree();
            // FindGo searches the whole subtree by name and also accepts a slash path from this
            // object.
            Assert.Same(root.FindGo("leaf"), root.FindGo("a/leaf"));
            Assert.NotNull(root.Find<BoxCollider>("leaf"));
            // The inactive b is still found.
            Assert.NotNull(root.FindGo("b"));
            Assert.Null(root.FindGo("missing"));
            var camera = root.AddComponent<Camera>();
            // Both parent searches start at leaf and climb to the root, where the camera sits.
            Assert.Same(camera, root.FindGo("leaf").FindComponentInParentChain<Camera>());
            Assert.Same(camera, root.FindGo("leaf").FindComponentInParents<Camera>());
        }

        [Fact]
        public void ParentChainChildrenAndTop()
        {
            var root = Tree();
            var leaf = root.FindGo("leaf");
            Assert.Same(root, leaf.GetTop());
            Assert.Same(root.FindGo("a"), leaf.GetParent());
            // The up chain runs from the root down to this object; passing false leaves this
            // object out.
            Assert.Equal(new[] { "root", "a", "leaf" }, leaf.GetUpChain().Select(g => g.name));
            Assert.Equal(new[] { "root", "a" }, leaf.GetUpChain(false).Select(g => g.name));
            Assert.Equal(new[] { "a", "b" }, root.GetChildren().Select(g => g.name));
            Assert.Same(root.GetChildren()[1], root.GetChild(1));
            var holder = At("holder", 0, 5, 0);
            leaf.SetParent(holder);
            Assert.Same(holder, leaf.GetTop());
            // Parenting to null detaches leaf, so it becomes its own top.
            leaf.SetParent((GameObject)null);
            Assert.Same(leaf, leaf.GetTop());
        }

        [Fact]
        public void ArraysOfPosesAreReadFromObjects()
        {
            var gos = new[] { At("a", 1, 0, 0), At("b", 0, 2, 0) };
            gos[1].transform.eulerAngles = new Vector3(0, 45, 0);
            // Positions are world ones; these objects are roots, so world and local are the same.
            Assert.Equal(new[] { new Vector3(1, 0, 0), new Vector3(0, 2, 0) }, gos.ToPositionArray());
            Assert.Equal(gos.Select(g => g.transform), gos.ToTransformArray());
            AssertNear(new Vector3(0, 45, 0), gos.ToEulerAnglesArray()[1]);
            // b is a root object, so its local rotation equals the 45 degree world turn.
            Assert.Equal(gos[1].transform.localRotation, gos.ToLocalRotationArray()[1]);
        }

        [Fact]
        public void ObjectSizeIsTheColliderDiagonalEvenWhenItIsOff()
        {
            var go = new GameObject("box", typeof(BoxCollider));
            go.transform.localScale = Vector3.one * 2;
            go.GetComponent<BoxCollider>().enabled = false;
            // The default box is 1 unit on each side, so at scale 2 it is 2 by 2 by 2 and its
            // diagonal is the square root of 4+4+4, that is 12.
            Assert.Equal(Mathf.Sqrt(12), go.GetObjectSize(), 3);
            // The size is read even from a switched-off collider, and the collider must be left
            // off afterwards.
            Assert.False(go.GetComponent<BoxCollider>().enabled);
        }

        [Fact]
        public void MaterialAndItsColourAreReadAndSet()
        {
            var go = new GameObject("box", typeof(MeshRenderer));
            var shared = new Material(Shader.Find("Standard"));
            go.GetComponent<Renderer>().sharedMaterial = shared;
            go.SetMaterialColor(Color.red);
            Assert.Equal(Color.red, go.GetMaterialColor());
            // The colour is written to the shared material itself, so the material object the test
            // holds turns red too.
            Assert.Equal(Color.red, shared.color);
            var other = new Material(Shader.Find("Unlit/Color"));
            go.SetMaterial(other);
            Assert.Same(other, go.GetComponent<Renderer>().sharedMaterial);
            // An object with no renderer gives the default colour, all zeros, instead of throwing.
            Assert.Equal(default(Color), new GameObject("bare").GetMaterialColor());
        }

        [Fact]
        public void GetOrAddComponentAddsOnceAndCallsBackEachTime()
        {
            var go = new GameObject("go");
            int calls = 0;
            var first = go.GetOrAddComponent<BoxCollider>(c => calls++);
            var second = go.GetOrAddComponent<BoxCollider>(c => calls++);
            Assert.Same(first, second);
            // The callback runs on both calls, whether the component was added or found.
            Assert.Equal(2, calls);
            // Only one BoxCollider exists after two calls.
            Assert.Single(go.GetComponents<BoxCollider>());
        }

        [Fact]
        public void ObjectsAreSortedByAWorldAxis()
        {
            var gos = new[] { At("c", 3, 0, 1), At("a", 1, 0, 3), At("b", 2, 0, 2) };
            // Sorting is ascending along the axis: x values 1, 2, 3 give a, b, c.
            gos.Sort(Axis.X);
            Assert.Equal("abc", string.Concat(gos.Select(g => g.name)));
            // Along z, c is at 1, b at 2 and a at 3, so the order becomes c, b, a.
            gos.Sort(Axis.Z);
            Assert.Equal("cba", string.Concat(gos.Select(g => g.name)));
        }

        [Fact]
        public void ChildrenAreFoundOrMatchedByName()
        {
            var root = Tree();
            // A second leaf now sits directly under root, besides the one under a.
            new GameObject("leaf").transform.SetParent(root.transform);
            Assert.Equal(2, root.FindAllFromChildren("leaf").Length);
            // Only direct children are searched here, so only the new leaf matches.
            Assert.Single(root.FindAllFromFirstChildren("leaf"));
            Assert.Equal(new[] { "leaf", "leaf" }, root.FindAllFromChildrenWithPrefix("le").Select(g => g.name));
            // Matching is by substring among direct children: a and leaf contain "a", b doesn't.
            Assert.Equal(new[] { "a", "leaf" }, root.MatchAllFormFirstChildren("a").Select(g => g.name));
            Assert.Equal("b", root.MatchFromFirstChildren("b").name);
            // Across the subtree, a and both leaves contain "a", making 3.
            Assert.Equal(3, root.MatchAllFromChildren("a").Length);
            Assert.Empty(((GameObject)null).FindAllFromChildren("leaf"));
        }

        [Fact]
        public void ExecuteWithChildrenVisitsInactiveOnesToo()
        {
            var root = Tree();
            var all = new System.Collections.Generic.List<string>();
            root.ExecuteWithChildren(g => all.Add(g.name));
            // The visit is depth-first, starts with this object, and goes into the inactive b.
            Assert.Equal(new[] { "root", "a", "leaf", "b" }, all);
            all.Clear();
            root.ExecuteWithFirstChildren(g => all.Add(g.name));
            // The first-children form visits only a and b, without this object.
            Assert.Equal(new[] { "a", "b" }, all);
            Assert.Same(root.FindGo("b").GetComponent<MeshRenderer>(), root.GetComponentsInFirstChildren<MeshRenderer>(true)[1]);
            // With false the inactive b's renderer is left out, leaving only a's.
            Assert.Single(root.GetComponentsInFirstChildren<MeshRenderer>(false));
        }

        [Fact]
        public void IsOnlyAttachHoldsForATransformAndOneComponent()
        {
            var go = new GameObject("go", typeof(BoxCollider));
            Assert.True(go.IsOnlyAttach<BoxCollider>());
            // The test expects an exact type match, so asking for the base Collider gives false.
            Assert.False(go.IsOnlyAttach<Collider>());
            go.AddComponent<MeshRenderer>();
            // Any other component besides the transform and the asked-for one makes it false.
            Assert.False(go.IsOnlyAttach<BoxCollider>());
            // A null object gives false instead of throwing.
            Assert.False(((GameObject)null).IsOnlyAttach<BoxCollider>());
        }

        // ----------------------------------------------------------------- Transform

        [Fact]
        public void TransformExtensionSetsWorldPoseUnderRotatedParent()
        {
            var parent = new GameObject("parent");
            parent.transform.eulerAngles = new Vector3(0, 90, 0);
            parent.transform.position = new Vector3(1, 0, 0);
            var child = new GameObject("child").transform;
            child.SetParent(parent.transform, false);
            child.SetPosition(new Vector3(1, 0, 2)).SetEulerAngles(0, 90, 0);
            // With no parent scale, world (1,0,2) minus (1,0,0) is (0,0,2), and undoing the 90
            // degree turn gives (-2,0,0).
            AssertNear(new Vector3(-2, 0, 0), child.localPosition);
            AssertNear(Vector3.zero, child.localEulerAngles);
        }

        [Fact]
        public void TransformShowHideWithDelayAndChildren()
        {
            var root = Tree().transform;
            root.HideChildren();
            Assert.False(root.Find("a").gameObject.activeSelf);
            root.Find("a").ShowDelay(0.1f);
            Assert.True(EngineHost.RunUntil(() => root.Find("a").gameObject.activeSelf, 1f));
            // Hide returns the transform, so its object can be checked in the same line.
            Assert.False(root.Hide().gameObject.activeSelf);
            // The graceful Transform form returns null for a null transform.
            Assert.Null(((Transform)null).ShowGracefully());
        }

        [Fact]
        public void TransformDestroyAllChildren()
        {
            var root = Tree().transform;
            root.Find("a").DestroyAllChildren();
            EngineHost.Frame();
            Assert.Equal(0, root.Find("a").childCount);
            // Only a's child is destroyed; root still has a and b.
            Assert.Equal(2, root.childCount);
        }

        [Fact]
        public void TransformCloneAndCopyState()
        {
            var child = ChildOfMovedParent();
            child.localPosition = new Vector3(1, 2, 3);
            var state = child.CopyState();
            // The state copy is named after the source with "(Sync)" and keeps the source's parent
            // and local pose.
            Assert.Equal("child(Sync)", state.name);
            Assert.Same(child.parent, state.parent);
            Assert.Equal(child.localPosition, state.localPosition);
            var copy = child.Clone();
            Assert.Same(child.parent, copy.parent);
            // A clone is named with "(Clone)" and also keeps the source's parent.
            Assert.Equal("child(Clone)", copy.name);
            Assert.Null(((Transform)null).Clone());
        }

        [Fact]
        public void TransformMaterialColour()
        {
            var t = new GameObject("box", typeof(MeshRenderer)).transform;
            t.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard"));
            t.SetMaterialColor(Color.green);
            Assert.Equal(Color.green, t.GetMaterialColor());
            // A transform with no renderer gives an all-zero colour.
            Assert.Equal(new Color(), new GameObject("bare").transform.GetMaterialColor());
        }

        [Fact]
        public void TransformsAreSortedByAWorldAxis()
        {
            var ts = new[] { At("b", 0, 2, 0).transform, At("c", 0, 3, 0).transform, At("a", 0, 1, 0).transform };
            // Sorting by y, ascending, turns the b, c, a order into a, b, c.
            ts.Sort(Axis.Y);
            Assert.Equal("abc", string.Concat(ts.Select(t => t.name)));
        }

        [Fact]
        public void TransformAddPositionAndAngle()
        {
            var t = At("t", 1, 2, 3).transform;
            t.eulerAngles = new Vector3(0, 30, 0);
            // With false the sum uses the world position: (1,2,3) plus right is (2,2,3).
            Assert.Equal(new Vector3(2, 2, 3), t.AddPosition(Vector3.right, false));
            // The object is a root, so 30 plus 30 gives 60 either way.
            AssertNear(new Vector3(0, 60, 0), t.AddAngle(new Vector3(0, 30, 0)));
            // Neither call moved the transform.
            Assert.Equal(new Vector3(1, 2, 3), t.position);
        }

        [Fact]
        public void TransformFindAndMatchInTheSubtree()
        {
            var root = Tree().transform;
            // Matching is by substring, so "ea" finds leaf.
            Assert.Equal("leaf", root.MatchFromChildren("ea").name);
            Assert.Equal(new[] { "a", "leaf" }, root.MatchAllFromChildren("a").Select(t => t.name));
            // The predicate form tests each direct child; b is the only inactive one.
            Assert.Same(root.Find("b"), root.FindFromFirstChildren(t => !t.gameObject.activeSelf));
            Assert.Single(root.FindAllFromChildren("leaf"));
            // leaf isn't a direct child of root, so the first-children search finds nothing.
            Assert.Null(root.FindFromFirstChildren("leaf"));
            // A null transform gives an empty result, not null or an exception.
            Assert.Empty(((Transform)null).FindAllFromChildrenWithPrefix("l"));
        }

        [Fact]
        public void TransformUpChainAndExecuteWith()
        {
            var root = Tree().transform;
            var leaf = root.Find("a/leaf");
            Assert.Equal(new[] { "root", "a", "leaf" }, leaf.GetUpChain().Select(t => t.name));
            Assert.Same(root, leaf.GetTop());
            int all = 0, first = 0;
            root.ExecuteWithChildren(t => all++);
            root.ExecuteWithFirstChildren(t => first++);
            // The full visit counts root, a, leaf and b; the first-children visit counts only a
            // and b.
            Assert.Equal(4, all);
            Assert.Equal(2, first);
            Assert.Equal(2, root.GetChildren().Length);
        }

        // ----------------------------------------------------------------- Component

        [Fact]
        public void ComponentExtensionsChainOnTheTransform()
        {
            var renderer = new GameObject("box").AddComponent<MeshRenderer>();
            // The Component setters act on the component's transform and return the component, so
            // calls chain.
            renderer.SetLocalPosition(1, 2, 3).SetLocalScale(2f);
            AssertNear(new Vector3(1, 2, 3), renderer.transform.localPosition);
            AssertNear(Vector3.one * 2, renderer.transform.localScale);
            // As with GameObject, a null component makes the non-graceful setter throw.
            Assert.Throws<ArgumentNullException>(() => ((MeshRenderer)null).SetLocalPosition(0, 0, 0));
        }

        [Fact]
        public void ComponentShowHideWithDelayChildrenAndRenderers()
        {
            var root = Tree().GetComponent<MeshRenderer>();
            root.HideChildrenDelay(0.1f);
            Assert.True(EngineHost.RunUntil(() => !root.transform.Find("a").gameObject.activeSelf, 1f));
            // ShowChildren returns the component, and the renderer switch-off reaches the root's
            // own renderer.
            root.ShowChildren().HideRendererUnderThis();
            Assert.False(root.enabled);
            root.HideDelay(0.1f);
            // HideDelay deactivates the whole object once the delay has passed.
            Assert.True(EngineHost.RunUntil(() => !root.gameObject.activeSelf, 1f));
            Assert.Null(((MeshRenderer)null).ShowGracefully());
        }

        [Fact]
        public void ComponentLayerUnderThis()
        {
            var root = Tree().GetComponent<MeshRenderer>();
            // The index form reaches leaf, two levels down.
            root.SetLayerUnderThis(4);
            Assert.Equal(4, root.transform.Find("a/leaf").gameObject.layer);
            root.SetLayer("Default");
            Assert.Equal(0, root.gameObject.layer);
        }

        [Fact]
        public void ComponentHierarchyPathAndRectTransforms()
        {
            var canvas = NewCanvas();
            var panel = NewUI<Image>("panel", canvas.transform);
            var text = NewUI<Text>("label", panel.transform);
            // The canvas is a root object, so the path begins with its name.
            Assert.Equal("Canvas/panel/label", text.GetHierarchyPath());
            Assert.Same(panel.transform, text.GetParentRectTransform());
            Assert.Same(text.transform, text.GetRectTransform());
            // A parent that is a plain transform, or no parent at all, gives null.
            Assert.Null(new GameObject("loose").transform.GetParentRectTransform());
        }

        [Fact]
        public void ComponentSyncTransform()
        {
            var target = ChildOfMovedParent();
            target.localPosition = Vector3.forward;
            var box = new GameObject("box").AddComponent<BoxCollider>();
            box.SyncTransform(target);
            AssertNear(target.position, box.transform.position);
            // Syncing doesn't give the box a parent; it only copies the target's world pose.
            Assert.Null(box.transform.parent);
        }

        [Fact]
        public void ComponentFindInChildrenAndParentChain()
        {
            var root = Tree().GetComponent<MeshRenderer>();
            Assert.NotNull(root.Find<BoxCollider>("leaf"));
            // The padded name still finds leaf, so the lookup is expected to ignore surrounding
            // spaces.
            Assert.Same(root.transform.Find("a/leaf").gameObject, root.FindGo(" leaf "));
            var leafBox = root.transform.Find("a/leaf").GetComponent<BoxCollider>();
            // The parent chain starts with the object itself, so leaf's own renderer is found
            // first.
            Assert.Same(leafBox.GetComponent<MeshRenderer>(), leafBox.FindComponentInParentChain<MeshRenderer>());
            Assert.Null(leafBox.FindComponentInParentChain<Camera>());
            // With inactive children excluded, the first renderer is a's; a component's name is
            // its object's name.
            Assert.Equal("a", root.GetComponentInFirstChildren<MeshRenderer>(false).name);
        }

        [Fact]
        public void ComponentDestroysAndGracefulDestroys()
        {
            var root = Tree();
            var leafBox = root.FindGo("leaf").GetComponent<BoxCollider>();
            bool gone = false;
            leafBox.DestroyComponent(() => gone = true);
            Assert.True(EngineHost.RunUntil(() => gone, 1f));
            Assert.Null(root.FindGo("leaf").GetComponent<BoxCollider>());
            // The object is destroyed only after the 0.2 second delay, so at 0.1 seconds it still
            // exists.
            root.FindGo("a").GetComponent<MeshRenderer>().DestroyGameObjectAfterDelayGracefully(0.2f);
            EngineHost.RunFor(0.1f);
            Assert.NotNull(root.FindGo("a"));
            Assert.True(EngineHost.RunUntil(() => root.FindGo("a") == null, 1f));
            ((MeshRenderer)null).DestroyGameObjectGracefully();
        }

        // ----------------------------------------------------------------- the rest

        private class Marked
        {
            /// <summary>
            /// Marked is a plain class, not a component; its door field is the source the attribute
            /// names.
            /// </summary>
            public GameObject door = new GameObject("door") { transform = { position = new Vector3(1, 2, 3) } };
            /// <summary>
            /// The attribute names the field whose transform state fills this one.
            /// </summary>
            [CopyTransform("door")] public Transform doorState;
            /// <summary>
            /// No field is called "missing", so filling this one is expected to log a message
            /// instead of throwing.
            /// </summary>
            [CopyTransform("missing")] public Transform lost;
        }

        [Fact]
        public void VisualTransformCopiesAState()
        {
            var child = ChildOfMovedParent();
            child.localEulerAngles = new Vector3(0, 45, 0);
            // Copy gives a transform under the same parent with the same world rotation.
            var copy = VisualTransform.Copy(child);
            Assert.Same(child.parent, copy.parent);
            AssertNear(child.eulerAngles, copy.eulerAngles);
            Assert.Equal("child(Sync)", VisualTransform.CopyState(child.gameObject).name);
        }

        [Fact]
        public void CopyTransformAttributeFillsMarkedFieldsWithAState()
        {
            var marked = new Marked();
            VisualTransform.InitCopyTransformAttribute(marked);
            Assert.Equal("door(Sync)", marked.doorState.name);
            // The state copy keeps door's world position, (1,2,3).
            Assert.Equal(new Vector3(1, 2, 3), marked.doorState.position);
            Assert.Contains(EngineHost.Logs, l => l.Contains("missing"));
        }

        [Fact]
        public void EulerAndQuaternionArraysConvert()
        {
            var angles = new[] { new Vector3(0, 90, 0), new Vector3(30, 0, 0) };
            var quaternions = angles.ToQuaternionArray();
            // The conversion from Euler angles is expected to match Quaternion.Euler exactly.
            Assert.Equal(Quaternion.Euler(0, 90, 0), quaternions[0]);
            // Converting back goes through a rotation, so the angles are compared within a
            // tolerance.
            AssertNear(angles[1], quaternions.ToEulerAnglesArray()[1]);
        }

        [Fact]
        public void FixedToStringKeepsEveryDigit()
        {
            // Every digit the float holds is kept, whole numbers print without a decimal point,
            // and commas have no following space.
            Assert.Equal("(0.123456,2)", new Vector2(0.123456f, 2).FixedToString());
            Assert.Equal("(1,2,3.5)", new Vector3(1, 2, 3.5f).FixedToString());
            Assert.Equal("(1,2,3,4)", new Vector4(1, 2, 3, 4).FixedToString());
        }

        [Fact]
        public void ParticleSystemShowsWhilePlaying()
        {
            var particles = new GameObject("fire").AddComponent<ParticleSystem>();
            // HideAndStop both deactivates the object and stops the particles; ShowAndPlay undoes
            // both.
            particles.HideAndStop();
            Assert.False(particles.gameObject.activeSelf);
            Assert.False(particles.isPlaying);
            particles.ShowAndPlay();
            Assert.True(particles.isPlaying);
        }

        [Fact]
        public void UnityActionsAreInvokedGracefully()
        {
            int sum = 0;
            UnityAction<int, int> add = (a, b) => sum += a + b;
            // The call returns true when a delegate ran; 2 plus 3 adds 5.
            Assert.True(add.InvokeGracefully(2, 3));
            // Null actions of either arity return false instead of throwing, so sum stays 5.
            Assert.False(((UnityAction)null).InvokeGracefully());
            Assert.False(((UnityAction<int>)null).InvokeGracefully(1));
            Assert.Equal(5, sum);
        }

        [Fact]
        public void TogglesGetOneListenerInPlaceOfTheirOld()
        {
            var canvas = NewCanvas();
            var toggles = new[] { NewUI<Image>("t1", canvas.transform).gameObject.AddComponent<Toggle>(), NewUI<Image>("t2", canvas.transform).gameObject.AddComponent<Toggle>() };
            int old = 0;
            string seen = "";
            // This older listener must be gone once RemoveThenAddListener has run.
            toggles[0].onValueChanged.AddListener(v => old++);
            // The new listener gets the toggle as well as its new value, so one handler can serve
            // every toggle in the array.
            toggles.RemoveThenAddListener((t, v) => seen += t.name + v);
            toggles[1].isOn = !toggles[1].isOn;
            // Changing isOn fires onValueChanged; t2 is flipped first, so its entry comes first in
            // seen.
            toggles[0].isOn = !toggles[0].isOn;
            // The old listener never fired, so it was removed, not kept alongside the new one.
            Assert.Equal(0, old);
            Assert.Equal("t2" + toggles[1].isOn + "t1" + toggles[0].isOn, seen);
        }
    }
}
