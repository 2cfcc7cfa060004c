// Stand-in for the Vectrosity store package: a VectorLine keeps its screen points and style; MakeCurve computes
// cubic Bezier points and Draw takes a snapshot of them as what is shown. Nothing is rendered.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete, Points }

    public enum Joins { Fill, Weld, None }

    public class VectorLine
    {
        public VectorLine(string name, List<Vector2> points, float width) : this(name, points, null, width, LineType.Discrete, Joins.None) { }

        public VectorLine(string name, List<Vector2> points, Texture texture, float width, LineType lineType, Joins joins)
        {
            this.name = name;
            points2 = points;
            this.texture = texture;
            lineWidth = width;
            this.lineType = lineType;
            this.joins = joins;
        }

        public string name { get; set; }
        public List<Vector2> points2 { get; }
        public Texture texture { get; set; }
        public float lineWidth { get; set; }
        public float textureScale { get; set; }
        public Color color { get; set; } = Color.white;
        public LineType lineType { get; }
        public Joins joins { get; }

        /// <summary>The points as last drawn.</summary>
        public Vector2[] drawnPoints { get; private set; } = new Vector2[0];

        /// <summary>Writes segments + 1 points of the cubic Bezier curve from anchor1 to anchor2 at index, growing the list as needed.</summary>
        public void MakeCurve(Vector2 anchor1, Vector2 control1, Vector2 anchor2, Vector2 control2, int segments, int index = 0)
        {
            while (points2.Count < index + segments + 1) points2.Add(Vector2.zero);
            for (int i = 0; i <= segments; i++)
            {
                float t = (float)i / segments, u = 1f - t;
                points2[index + i] = u * u * u * anchor1 + 3f * u * u * t * control1 + 3f * u * t * t * control2 + t * t * t * anchor2;
            }
        }

        public void Draw() => drawnPoints = points2.ToArray();

        public static void Destroy(ref VectorLine line) => line = null;
    }
}
