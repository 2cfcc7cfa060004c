/*
 * Runs the library's effect, following and geometry components on objects built in code, advancing
 * the engine host by single frames or by spans of time, then checks transforms, shaders, alpha
 * values, line positions and texture offsets. Model gives an object that the checks expect to
 * start with the Standard shader. Set writes a serialized field by name and returns the component,
 * so calls chain. Several tests point ModelFader.Instance at a Transparent/Diffuse material first,
 * and faded renderers are expected to show that shader.
 */
using System.Collections.Generic;
using System.Linq;
using GarreBex.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The library's effects, following helpers and geometry, on objects made in code.</summary>
    public class EffectsTests : EngineTest
    {
        /// <summary>
        /// Reads sharedMaterial, the material actually assigned to the renderer, so the check sees
        /// whichever material a fade, cache or copy step left in place.
        /// </summary>
        private static string ShaderOf(GameObject go) => go.GetComponent<Renderer>().sharedMaterial.shader.name;

        [Fact]
        public void BillBoardPitchesTowardItsTargetAndStopsOnlyTheObjectNamed()
        {
            var target = new GameObject("target");
            // Seen from the origin the target lies 3 up and 3 ahead, 45 degrees above level;
            // pitching up by 45 degrees reads as 315 in eulerAngles, checked at whole-degree
            // precision.
            target.transform.position = new Vector3(0, 3, 3);
            GameObject a = new GameObject("a"), b = new GameObject("b");
            BillBoard.StartBillBoard(a, target);
            BillBoard.StartBillBoard(b, target);
            EngineHost.RunFor(1f);
            Assert.Equal(315f, b.transform.eulerAngles.x, 0);
            // Stopping b must remove only b's component, and a keeps following.
            BillBoard.StopBillBoard(b);
            Assert.Null(b.GetComponent<BillBoard>());
            Assert.NotNull(a.GetComponent<BillBoard>());
        }

        [Fact]
        public void ModelFaderFadesAHierarchyPutsItBackAndFadesItAgain()
        {
            // The fader's transparent material has to be set before any fade, because faded
            // renderers are expected to show its shader.
            ModelFader.Instance.transparentMats = new Material(Shader.Find("Transparent/Diffuse"));
            var root = Model("root");
            var child = Model("child", root.transform);
            ModelFader.FadeAllChildren(root);
            Assert.Equal("Transparent/Diffuse", ShaderOf(child));
            ModelFader.UnfadeAllChildren(root);
            Assert.Equal("Standard", ShaderOf(child));
            // A second fade after the unfade must again reach both the root and the child.
            ModelFader.FadeAllChildren(root);
            Assert.Equal("Transparent/Diffuse", ShaderOf(root));
            Assert.Equal("Transparent/Diffuse", ShaderOf(child));
        }

        [Fact]
        public void Circle3DPointsStepByTheIntervalInDegrees()
        {
            // Centre (1,1,1), radius 2, basis right and forward: the 0-degree point is the centre
            // plus 2 along x, (3,1,1), and each 90-degree step turns toward forward, giving
            // (1,1,3), (-1,1,1) and (1,1,-1). Four or five points are allowed, since a closing
            // point at 360 degrees may repeat the first.
            var points = GarreBex.Unity.GeometryUtility.Circle3DPoints(Vector3.one, 2, 90, Vector3.right, Vector3.forward);
            Assert.InRange(points.Count, 4, 5);
            AssertNear(new Vector3(3, 1, 1), points[0]);
            AssertNear(new Vector3(1, 1, 3), points[1]);
            AssertNear(new Vector3(-1, 1, 1), points[2]);
            AssertNear(new Vector3(1, 1, -1), points[3]);
        }

        /// <summary>
        /// Reads the renderer's material colour, the per-renderer copy the blinking and fading code
        /// is expected to change.
        /// </summary>
        private static float Alpha(GameObject go) => go.GetComponent<Renderer>().material.color.a;

        [Fact]
        public void Blinking3DPulsesTheModelsAlphaUntilItStops()
        {
            var model = Model("model");
            var child = Model("child", model.transform);
            bool stopped = false;
            var seen = new List<float>();
            Blinking3D.StartBlinking3D(model, 0.5f, 30, () => stopped = true);
            // Records the child's alpha on each step and ends the run once the completion callback
            // sets stopped, with 1 second as the limit.
            EngineHost.RunUntil(() => { seen.Add(Alpha(child)); return stopped; }, 1f);
            Assert.True(stopped);
            Assert.Contains(seen, a => a < 0.2f);
            Assert.Contains(seen, a => a > 0.8f);
            // Once stopped, the child is fully opaque again; the model itself is checked only
            // after another 0.1 s.
            Assert.Equal(1f, Alpha(child));
            EngineHost.RunFor(0.1f);
            Assert.Equal(1f, Alpha(model));
        }

        [Fact]
        public void BlinkingValueRisesAndFallsTheGivenTimesAndEndsShown()
        {
            var values = new List<float>();
            BlinkingValueOutput.StartBlinking(2, 0.1f, values.Add);
            EngineHost.RunFor(0.8f);
            int falls = 0;
            bool high = false;
            // A fall counts when the value has reached 0.9 or more and then drops to 0.1 or less,
            // so two full blinks give exactly two falls.
            foreach (var v in values)
            {
                if (v >= 0.9f) high = true;
                else if (high && v <= 0.1f) { falls++; high = false; }
            }
            Assert.Equal(2, falls);
            // The last value written must be about 1, so the output ends shown; the next check
            // expects no further values.
            Assert.Equal(1f, values.Last(), 1);
            int count = values.Count;
            EngineHost.RunFor(0.1f);
            Assert.Equal(count, values.Count);
        }

        [Fact]
        public void Circle3DPlacesARingOfCopiesAndFollowsItsInterval()
        {
            var prefab = EngineHost.BuildAsset(() => new GameObject("dot"));
            var ring = new GameObject("ring").AddComponent<Circle3D>();
            ring.prefab = prefab;
            ring.radius = 2;
            ring.normalDir = Vector3.up;
            ring.intervalAngle = 90;
            EngineHost.Frame();
            var dots = ring.transform.GetChildren();
            Assert.InRange(dots.Length, 4, 5);
            // With the normal straight up, each copy sits 2 from the centre in the XZ plane, so
            // its local y is 0.
            Assert.All(dots, d => { Assert.Equal(2f, d.localPosition.magnitude, 3); Assert.Equal(0f, d.localPosition.y, 3); });
            // Halving the interval to 45 degrees doubles the ring to 8 copies, or 9 if a closing
            // copy is kept.
            ring.intervalAngle = 45;
            EngineHost.Frame();
            EngineHost.Frame();
            Assert.InRange(ring.transform.childCount, 8, 9);
            ring.intervalAngle = 0;
            // The frame runs on a worker task so that a frame which never finishes fails after 2
            // seconds instead of blocking the test; a zero interval must leave the existing copies
            // as they are.
            Assert.True(System.Threading.Tasks.Task.Run(() => EngineHost.Frame()).Wait(2000), "a zero interval hangs the frame");
            Assert.InRange(ring.transform.childCount, 8, 9);
        }

        [Fact]
        public void OrthonormalBasisIsPerpendicularToTheNormal()
        {
            // One skewed normal and one lying on an axis, so both general input and an
            // axis-aligned normal are covered.
            foreach (var normal in new[] { new Vector3(1, 2, 3), Vector3.right })
            {
                var basis = GarreBex.Unity.GeometryUtility.CalculateOrthoBasis(normal);
                Assert.Equal(1f, basis.Key.magnitude, 4);
                Assert.Equal(1f, basis.Value.magnitude, 4);
                Assert.Equal(0f, Vector3.Dot(basis.Key, normal), 4);
                Assert.Equal(0f, Vector3.Dot(basis.Value, normal), 4);
                Assert.Equal(0f, Vector3.Dot(basis.Key, basis.Value), 4);
            }
        }

        [Fact]
        public void CurveDrawerFitsPointsIntoItsRectInBothModes()
        {
            var canvas = NewCanvas();
            // Builds a 200 by 100 rect with the given number of child line renderers and puts a
            // CurveDrawer on it.
            System.Func<int, CurveDrawer> chart = count =>
            {
                var rect = NewUI<RectTransform>("chart", canvas.transform, 200, 100);
                for (int i = 0; i < count; i++) new GameObject("line" + i, typeof(LineRenderer)).transform.SetParent(rect, false);
                return rect.gameObject.AddComponent<CurveDrawer>();
            };
            var single = chart(1);
            // In Expand mode the smallest values map to the rect's edge and the largest to its far
            // side: y runs 10 to 30 and lands on 0 to 100, z runs 1 to 5 and lands on 0 to 200.
            single.ShowCurve(new[] { new Vector3(0, 10, 1), new Vector3(0, 20, 3), new Vector3(0, 30, 5) }, CurveDrawer.MatchMode.Expand);
            var line = single.GetComponentInChildren<LineRenderer>();
            Assert.Equal(3, line.positionCount);
            Assert.Equal(new Vector3(0, 0, 0), line.GetPosition(0));
            Assert.Equal(new Vector3(0, 100, 200), line.GetPosition(2));
            var drawer = chart(2);
            var lines = drawer.GetComponentsInChildren<LineRenderer>();
            drawer.ShowCurve(new Dictionary<int, List<Vector3>>
            {
                { 0, new List<Vector3> { new Vector3(0, 5, 5), new Vector3(0, 10, 10) } },
                { 1, new List<Vector3> { new Vector3(0, 1, 2), new Vector3(0, 2, 4) } }
            }, CurveDrawer.MatchMode.Equalproportion);
            Assert.Equal(new Vector3(0, 50, 100), lines[0].GetPosition(0));
            Assert.Equal(new Vector3(0, 100, 200), lines[1].GetPosition(1));
        }

        [Fact]
        public void DynamicFlowTexScrollsACopyThenPutsTheOriginalBack()
        {
            var model = Model("river");
            // The original material is kept to check, after StopFlow, that the same instance is
            // back on the renderer.
            var original = model.GetComponent<Renderer>().material;
            var flow = Set(model.AddComponent<DynamicFlowTex>(), "replaceMaterial", new Material(Shader.Find("Unlit/Texture")) { name = "water" });
            Set(flow, "speed", new Vector2(1, 0));
            flow.StartFlow();
            var flowing = model.GetComponent<Renderer>().material;
            Assert.Equal("Unlit/Texture", flowing.shader.name);
            EngineHost.RunFor(0.5f);
            // Scrolling at speed 1 along x for 0.5 s should move the copy's offset to about 0.5.
            Assert.InRange(flowing.mainTextureOffset.x, 0.4f, 0.6f);
            flow.StopFlow();
            Assert.Same(original, model.GetComponent<Renderer>().material);
        }

        [Fact]
        public void FadeShowFadesInAndGivesBackTheShader()
        {
            var model = Model("ghost");
            // The model starts hidden; FadeShow must activate it at once, before any frame runs.
            model.SetActive(false);
            bool done = false;
            FadeUtility.FadeShow(model, 0.2f, () => done = true);
            Assert.True(model.activeSelf);
            EngineHost.RunFor(0.1f);
            // Halfway through the 0.2 s fade the model wears the transparent shader and its alpha
            // lies strictly between the ends.
            Assert.Equal("Transparent/Diffuse", ShaderOf(model));
            Assert.InRange(Alpha(model), 0.2f, 0.8f);
            Assert.True(EngineHost.RunUntil(() => done, 1f));
            Assert.Equal("Standard", ShaderOf(model));
            Assert.Equal(1f, Alpha(model));
        }

        [Fact]
        public void FadeHideFadesOutThenHides()
        {
            var model = Model("ghost");
            bool done = false;
            FadeUtility.FadeHide(model, 0.2f, () => done = true);
            EngineHost.RunFor(0.1f);
            // Halfway through, the model is still active; it is hidden only once the fade has
            // finished.
            Assert.True(model.activeSelf);
            Assert.True(EngineHost.RunUntil(() => done, 1f));
            Assert.False(model.activeSelf);
            Assert.Equal("Standard", ShaderOf(model));
        }

        [Fact]
        public void FloatingEffectSwingsAboutItsRestPosition()
        {
            // Rest height 1 and Length 0.5 bound the swing to 0.5 through 1.5; the ranges allow
            // 0.05 short of each peak because frames sample discrete times.
            var go = new GameObject("buoy") { transform = { position = new Vector3(0, 1, 0) } };
            Set(Set(go.AddComponent<FloatingEffect>(), "speed", 10f), "Length", 0.5f);
            float highest = 0, lowest = 2;
            // The lambda always returns false, so the run lasts the whole 0.7 s while it tracks
            // the highest and lowest y.
            EngineHost.RunUntil(() => { highest = Mathf.Max(highest, go.transform.position.y); lowest = Mathf.Min(lowest, go.transform.position.y); return false; }, 0.7f);
            Assert.InRange(highest, 1.45f, 1.5f);
            Assert.InRange(lowest, 0.5f, 0.55f);
            Assert.Equal(0f, go.transform.position.x);
        }

        [Fact]
        public void FloatingEffectOnceHidesAtItsEndAndActivateStartsAgain()
        {
            var go = new GameObject("spark") { transform = { position = new Vector3(0, 1, 0) } };
            // With loop off and an end angle of 90, one swing finishes within 0.3 s; the object is
            // then hidden and returned to its rest position.
            var floating = Set(Set(go.AddComponent<FloatingEffect>(), "speed", 10f), "loop", false);
            Set(floating, "endAngle", 90f);
            EngineHost.RunFor(0.3f);
            Assert.False(go.activeSelf);
            Assert.Equal(new Vector3(0, 1, 0), go.transform.position);
            // Activate must show the object again and start a new swing, so y rises after one
            // frame.
            floating.Activate();
            Assert.True(go.activeSelf);
            EngineHost.Frame();
            Assert.True(go.transform.position.y > 1);
        }

        [Fact]
        public void Gradient3DFitsThePlaneToTheCameraAndPaintsTopToBottom()
        {
            var cam = NewMainCamera();
            var plane = Model("sky");
            plane.transform.position = new Vector3(3, 4, 10);
            var gradient = plane.AddComponent<Gradient3D>();
            Set(Set(Set(gradient, "matchCamera", cam), "direction", Gradient3D.Direction.Z), "color_top", Color.white);
            Set(gradient, "color_bottom", Color.black);
            EngineHost.Frame();
            // The plane is moved onto the camera's axis at its own distance, so (3,4,10) becomes
            // (0,0,10).
            Assert.Equal(new Vector3(0, 0, 10), plane.transform.position);
            // 10 times tan 30 degrees, about 5.77, is half the view height at distance 10 for a
            // 60-degree vertical field of view; times 0.4 that is about 2.31 for x, and z is that
            // times 16/9, about 4.11, while y stays 1.
            float height = 10 * Mathf.Tan(30 * Mathf.Deg2Rad) * 0.4f;
            AssertNear(new Vector3(height, 1, height * 16 / 9f), plane.transform.localScale);
            var texture = (Texture2D)plane.GetComponent<Renderer>().material.mainTexture;
            // Across the texture, column 0 holds the top colour and column 255 the bottom colour;
            // row 100 is simply a sample row.
            Assert.Equal(Color.white, texture.GetPixel(0, 100));
            Assert.True(texture.GetPixel(255, 100).r < 0.01f);
        }

        [Fact]
        public void ModelFaderFadesObjectsAndUnfadesAll()
        {
            ModelFader.Instance.transparentMats = new Material(Shader.Find("Transparent/Diffuse"));
            GameObject a = Model("a"), b = Model("b");
            // A plain object without a renderer must be tolerated, as must fading a a second time.
            ModelFader.Fade(a, b, new GameObject("bare"));
            ModelFader.Fade(a);
            Assert.Equal("Transparent/Diffuse", ShaderOf(a));
            ModelFader.UnfadeAll();
            Assert.Equal("Standard", ShaderOf(a));
            Assert.Equal("Standard", ShaderOf(b));
        }

        [Fact]
        public void ModelFaderFadeOnlyUnfadesTheOthers()
        {
            ModelFader.Instance.transparentMats = new Material(Shader.Find("Transparent/Diffuse"));
            GameObject a = Model("a"), b = Model("b");
            ModelFader.Fade(a);
            // FadeOnly must undo the earlier fade of a while fading b.
            ModelFader.FadeOnly(b);
            Assert.Equal("Standard", ShaderOf(a));
            Assert.Equal("Transparent/Diffuse", ShaderOf(b));
        }

        [Fact]
        public void ModelFaderFadesAHierarchyExceptSomeSubtrees()
        {
            ModelFader.Instance.transparentMats = new Material(Shader.Find("Transparent/Diffuse"));
            var root = Model("root");
            var kept = Model("kept", root.transform);
            var under = Model("under", kept.transform);
            var faded = Model("faded", root.transform);
            // The kept child's whole subtree, including the grandchild under it, must keep its
            // shader.
            ModelFader.FadeAllChildrenExcept(root, kept);
            Assert.Equal("Transparent/Diffuse", ShaderOf(root));
            Assert.Equal("Transparent/Diffuse", ShaderOf(faded));
            Assert.Equal("Standard", ShaderOf(kept));
            Assert.Equal("Standard", ShaderOf(under));
        }

        [Fact]
        public void ModelFaderCopiesTheOriginalsOfAFadedModel()
        {
            ModelFader.Instance.transparentMats = new Material(Shader.Find("Transparent/Diffuse"));
            GameObject from = Model("from"), to = Model("to");
            // from gets Unlit/Color before it is faded, so copying afterwards must give to the
            // saved original shader, not the transparent one.
            from.GetComponent<Renderer>().sharedMaterial.shader = Shader.Find("Unlit/Color");
            ModelFader.Fade(from);
            ModelFader.CopyMatTo(from, to);
            Assert.Equal("Unlit/Color", ShaderOf(to));
            var two = Model("two");
            Model("second", two.transform);
            // Copying from a one-renderer model onto a root that has a child must still set the
            // root's shader.
            ModelFader.CopyMatTo(from, two);
            Assert.Equal("Unlit/Color", ShaderOf(two));
        }

        [Fact]
        public void ShaderCacheGivesBackEachRenderersShaders()
        {
            var root = Model("root");
            var child = Model("child", root.transform);
            ShaderCache.AddCache(root);
            // The shaders are changed through material after the cache was taken, so ResumeCache
            // must put back what each renderer had at caching time.
            child.GetComponent<Renderer>().material.shader = Shader.Find("Unlit/Color");
            root.GetComponent<Renderer>().material.shader = Shader.Find("Unlit/Color");
            ShaderCache.ResumeCache(root);
            Assert.Equal("Standard", ShaderOf(child));
            Assert.Equal("Standard", ShaderOf(root));
            // A second resume on the same root must not throw.
            ShaderCache.ResumeCache(root);
        }

        [Fact]
        public void SpriteSheetStepsThroughItsFramesOnce()
        {
            var model = Model("fire");
            var sheet = model.AddComponent<SingleTexKetframeAnimation3D>();
            var texture = new Texture2D(4, 4);
            // A 2 by 2 sheet at 20 frames per second; after the first frame each cell is half the
            // texture in both directions and the first cell is the top-left one, offset (0,0.5).
            Set(Set(Set(Set(sheet, "columns", 2), "rows", 2), "framesPerSecond", 20f), "tex", texture);
            EngineHost.Frame();
            var material = model.GetComponent<Renderer>().sharedMaterial;
            Assert.Same(texture, material.mainTexture);
            Assert.Equal(new Vector2(0.5f, 0.5f), material.GetTextureScale("_MainTex"));
            Assert.Equal(new Vector2(0, 0.5f), material.mainTextureOffset);
            sheet.ChangeFrame(100);
            EngineHost.RunFor(0.3f);
            // Four frames at 20 per second take 0.2 s, so after 0.3 s the sheet must rest on the
            // bottom-right cell, offset (0.5,0), rather than wrap around.
            Assert.Equal(new Vector2(0.5f, 0), material.mainTextureOffset);
            var other = new Texture2D(4, 4);
            sheet.ChangeSprite(other);
            Assert.Same(other, material.mainTexture);
        }

        [Fact]
        public void ObstaclesBetweenCameraAndTargetTurnTranslucentAndBack()
        {
            var cam = NewMainCamera();
            var player = new GameObject("player", typeof(BoxCollider)) { transform = { position = new Vector3(0, 0, 10) } };
            var wall = Model("wall");
            wall.AddComponent<BoxCollider>();
            // The wall at z=5 stands on the line from the camera to the player at z=10.
            wall.transform.position = new Vector3(0, 0, 5);
            Obstacle2Translucence.StartO2T(player, cam);
            EngineHost.RunFor(0.6f);
            Assert.Equal("Transparent/Diffuse", ShaderOf(wall));
            Assert.Equal(0.3f, Alpha(wall), 3);
            // Moving the wall 5 to the side takes it off that line, so it must get its original
            // shader back.
            wall.transform.position = new Vector3(5, 0, 5);
            EngineHost.RunFor(0.6f);
            Assert.Equal("Standard", ShaderOf(wall));
        }

        [Fact]
        public void StopO2TLeavesObstaclesAlone()
        {
            var cam = NewMainCamera();
            var player = new GameObject("player") { transform = { position = new Vector3(0, 0, 10) } };
            var wall = Model("wall");
            wall.AddComponent<BoxCollider>();
            wall.transform.position = new Vector3(0, 0, 5);
            EngineHost.Frame();
            Obstacle2Translucence.StartO2T(player, cam);
            // Stopping right after starting must remove the component before it has changed
            // anything, so the wall stays opaque.
            Obstacle2Translucence.StopO2T(player);
            EngineHost.RunFor(0.6f);
            Assert.Equal("Standard", ShaderOf(wall));
            Assert.Null(player.GetComponent<Obstacle2Translucence>());
        }

        [Fact]
        public void ObjectVisibleTellsWhetherItIsOnTheScreen()
        {
            var marker = NewUI<Image>("marker", NewCanvas().transform);
            var visible = marker.gameObject.AddComponent<ObjectVisible>();
            EngineHost.RunFor(0.1f);
            // A marker in the middle of the canvas is on screen; moved 2000 pixels to the right it
            // is not.
            Assert.True(visible.IsVisible);
            ((RectTransform)marker.transform).anchoredPosition = new Vector2(2000, 0);
            EngineHost.RunFor(0.1f);
            Assert.False(visible.IsVisible);
            NewMainCamera();
            var aside = Model("aside");
            // A model 100 to the side at depth 10 lies outside the main camera's view.
            aside.transform.position = new Vector3(100, 0, 10);
            var seen = aside.AddComponent<ObjectVisible>();
            EngineHost.RunFor(0.1f);
            Assert.False(seen.IsVisible);
        }

        [Fact]
        public void ParentControllerSetsResetsAndClearsTheParent()
        {
            GameObject home = new GameObject("home"), hand = new GameObject("hand");
            var cup = new GameObject("cup");
            cup.transform.SetParent(home.transform);
            var controller = cup.AddComponent<ParentController>();
            // SetParent returns the controller itself, so calls can chain; ResetParent restores
            // the parent the object had when the controller was added.
            Assert.Same(controller, controller.SetParent(hand.transform));
            Assert.Same(hand.transform, cup.transform.parent);
            controller.ResetParent();
            Assert.Same(home.transform, cup.transform.parent);
            controller.ClearParent();
            Assert.Null(cup.transform.parent);
        }

        [Fact]
        public void SyncCoodFollowsItsTargetWithTheStartingOffset()
        {
            var target = new GameObject("target");
            var follower = new GameObject("follower") { transform = { position = new Vector3(0, 2, 0) } };
            var sync = follower.AddComponent<SyncCood>();
            sync.target = target.transform;
            EngineHost.Frame();
            // The first frame recorded an offset of (0,2,0); after the target moves to (5,0,0) and
            // turns 90 degrees, the follower lands at (5,2,0), so the offset is not turned with
            // the target, while the rotation is copied.
            target.transform.position = new Vector3(5, 0, 0);
            target.transform.eulerAngles = new Vector3(0, 90, 0);
            EngineHost.Frame();
            AssertNear(new Vector3(5, 2, 0), follower.transform.position);
            AssertNear(new Vector3(0, 90, 0), follower.transform.eulerAngles);
            sync.isSyncRotation = false;
            follower.transform.position = new Vector3(5, 3, 0);
            // With rotation sync off, InitOffset records the new offset (5,3,0) minus (5,0,0),
            // that is (0,3,0), so a target at the origin puts the follower at (0,3,0).
            sync.InitOffset();
            target.transform.position = Vector3.zero;
            EngineHost.Frame();
            AssertNear(new Vector3(0, 3, 0), follower.transform.position);
        }

        [Fact]
        public void SyncForwardFacesLikeItsTarget()
        {
            var target = new GameObject("target");
            target.transform.eulerAngles = new Vector3(0, 45, 0);
            var follower = Set(new GameObject("follower").AddComponent<SyncForward>(), "target", target.transform);
            EngineHost.Frame();
            AssertNear(target.transform.forward, follower.transform.forward);
        }

        [Fact]
        public void UIFollowsA3DTargetOnTheScreen()
        {
            var cam = NewMainCamera();
            var target = new GameObject("target") { transform = { position = new Vector3(1, 1, 5) } };
            var label = NewUI<Text>("label", NewCanvas().transform);
            var follow = label.gameObject.AddComponent<UGUIFollow3D>();
            follow.SetTarget(target.transform);
            // SetTarget must place the label at once, before any frame, at the target's screen
            // point.
            Vector2 expected = cam.WorldToScreenPoint(target.transform.position);
            AssertNear(expected, label.transform.position);
            target.transform.position = new Vector3(-1, 0, 5);
            EngineHost.Frame();
            AssertNear((Vector2)cam.WorldToScreenPoint(target.transform.position), label.transform.position);
        }

        [Fact]
        public void AutoLocationPlacesACameraOrAFirstPersonToViewAModel()
        {
            var cam = NewMainCamera();
            var wide = Model("wide");
            wide.transform.localScale = new Vector3(4, 1, 1);
            AutoLocation.SetCamera(wide, cam);
            // The camera lands on +z looking back at the model, at half the model's depth plus its
            // width times cos 30 degrees: 0.5 + 3.46, about 3.96 for depth 1, and 2 + 3.46 for
            // depth 4 below.
            float distance = 0.5f + 4 * Mathf.Cos(30 * Mathf.Deg2Rad);
            AssertNear(new Vector3(0, 0, distance), cam.transform.position);
            AssertNear(Vector3.back, cam.transform.forward);
            var player = new GameObject("player") { transform = { position = new Vector3(0, 1, -9) } };
            var eye = new GameObject("eye", typeof(Camera));
            eye.transform.SetParent(player.transform, false);
            Vector3 position = Vector3.zero;
            Quaternion body = Quaternion.identity, head = Quaternion.identity;
            // The ref overload only computes the pose, keeping the player's height of 1, and does
            // not move the player; the next overload without refs does move it.
            AutoLocation.SetCamera(wide, player, ref position, ref body, ref head);
            AssertNear(new Vector3(0, 1, distance), position);
            AssertNear(new Vector3(0, 1, -9), player.transform.position);
            AutoLocation.SetCamera(wide, player);
            AssertNear(position, player.transform.position);
            AssertNear(Vector3.back, player.transform.forward);
            wide.transform.localScale = new Vector3(4, 1, 4);
            AutoLocation.SetCamera(wide, cam);
            AssertNear(new Vector3(0, 0, 2 + 4 * Mathf.Cos(30 * Mathf.Deg2Rad)), cam.transform.position);
        }
    }
}
