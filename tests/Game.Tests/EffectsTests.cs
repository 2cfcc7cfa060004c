using GarreBex.Unity;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The library's effects, following helpers and geometry, on objects made in code.</summary>
    public class EffectsTests : EngineTest
    {
        private static GameObject Model(string name, Transform parent = null)
        {
            var go = new GameObject(name, typeof(MeshRenderer));
            go.transform.SetParent(parent, false);
            go.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = name };
            return go;
        }

        private static string ShaderOf(GameObject go) => go.GetComponent<Renderer>().sharedMaterial.shader.name;

        [Fact]
        public void BillBoardPitchesTowardItsTargetAndStopsOnlyTheObjectNamed()
        {
            var target = new GameObject("target");
            target.transform.position = new Vector3(0, 3, 3);
            GameObject a = new GameObject("a"), b = new GameObject("b");
            BillBoard.StartBillBoard(a, target);
            BillBoard.StartBillBoard(b, target);
            EngineHost.RunFor(1f);
            Assert.Equal(315f, b.transform.eulerAngles.x, 0);
            BillBoard.StopBillBoard(b);
            Assert.Null(b.GetComponent<BillBoard>());
            Assert.NotNull(a.GetComponent<BillBoard>());
        }

        [Fact]
        public void ModelFaderFadesAHierarchyPutsItBackAndFadesItAgain()
        {
            ModelFader.Instance.transparentMats = new Material(Shader.Find("Transparent/Diffuse"));
            var root = Model("root");
            var child = Model("child", root.transform);
            ModelFader.FadeAllChildren(root);
            Assert.Equal("Transparent/Diffuse", ShaderOf(child));
            ModelFader.UnfadeAllChildren(root);
            Assert.Equal("Standard", ShaderOf(child));
            ModelFader.FadeAllChildren(root);
            Assert.Equal("Transparent/Diffuse", ShaderOf(root));
            Assert.Equal("Transparent/Diffuse", ShaderOf(child));
        }

        [Fact]
        public void Circle3DPointsStepByTheIntervalInDegrees()
        {
            var points = GarreBex.Unity.GeometryUtility.Circle3DPoints(Vector3.one, 2, 90, Vector3.right, Vector3.forward);
            Assert.InRange(points.Count, 4, 5);
            AssertNear(new Vector3(3, 1, 1), points[0]);
            AssertNear(new Vector3(1, 1, 3), points[1]);
            AssertNear(new Vector3(-1, 1, 1), points[2]);
            AssertNear(new Vector3(1, 1, -1), points[3]);
        }
    }
}
