/*
 * Turns one or more series of points into LineRenderer curves sized to this object's rect.
 * ShowCurve rescales the series in place with one of two MatchMode fits, then gives series k to
 * the k-th child LineRenderer. Only y and z of each point are used: x becomes 0, y is scaled by
 * the rect height and z by the rect width. Awake must run first, because it caches the renderers
 * and the rect size that both fits read.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GarreBex.Unity {
    public class CurveDrawer : MonoBehaviour {
        public enum MatchMode {
            Expand,
            Equalproportion,
        }

        /// <summary>
        /// Child renderers in hierarchy order, inactive ones included; renderer i draws the series
        /// with key i.
        /// </summary>
        private LineRenderer[] lineRenderer;
        /// <summary>
        /// Rect size is cached once in Awake, so the fits do not see later rect changes.
        /// </summary>
        private Vector2 size;
        private void Awake () {
            this.lineRenderer = GetComponentsInChildren<LineRenderer> (true);
            this.size = this.GetRectTransform ().rect.size;
        }

        /// <summary>
        /// Wraps a single series under key 0, which is the key the first child renderer reads.
        /// </summary>
        public void ShowCurve (IEnumerable<Vector3> datas, MatchMode matchMode) {
            var l = new Dictionary<int, List<Vector3>> ();
            l.Add (0, datas.ToList ());
            this.ShowCurve (l, matchMode);
        }

        public void ShowCurve (Dictionary<int, List<Vector3>> datas, MatchMode matchMode) {
            this.CalculateDatas (datas, matchMode);

            // Each renderer index needs a matching key in datas. The lists were rescaled in place,
            // so the caller's own lists are changed too.
            for (int i = 0; i < lineRenderer.Length; i++) {
                this.SetLines (lineRenderer[i], datas[i]);
            }

        }

        private void CalculateDatas (Dictionary<int, List<Vector3>> datas, MatchMode matchMode) {
            switch (matchMode) {
                case MatchMode.Expand:
                    this.ExpandDatas (datas);
                    break;
                case MatchMode.Equalproportion:
                    this.EqualproportionDatas (datas);
                    break;
            }
        }

        /// <summary>
        /// Min-max fit: each series is stretched to fill the rect. For example, y from 2 to 6 with
        /// size.y 100 maps y=4 to (4-2)*100/4 = 50.
        /// </summary>
        private void ExpandDatas (Dictionary<int, List<Vector3>> datas) {
            // Keys are read as 0 to Count-1, so series must be keyed contiguously from zero.
            for (int k = 0; k < datas.Count; k++) {
                var list = datas[k];

                // Find Max && Min
                float miny = float.MaxValue;
                float maxy = float.MinValue;
                float minz = float.MaxValue;
                float maxz = float.MinValue;

                for (int i = 0; i < list.Count; i++) {
                    var item = list[i];
                    if (miny > item.y) {
                        miny = item.y;
                    }

                    if (maxy < item.y) {
                        maxy = item.y;
                    }

                    if (minz > item.z) {
                        minz = item.z;
                    }

                    if (maxz < item.z) {
                        maxz = item.z;
                    }
                }

                float width = Mathf.Abs (maxz - minz);
                float height = Mathf.Abs (maxy - miny);

                // Line Render position
                for (int i = 0; i < list.Count; i++) {
                    var item = list[i];
                    // Point x is dropped. Each series is fitted on its own, so two series with
                    // different ranges both fill the whole rect.
                    list[i] = new Vector3 (0, (item.y - miny) * size.y / height, (item.z - minz) * size.x / width);
                }

                datas[k] = list;
            }
        }

        /// <summary>
        /// Scales each axis by the rect size over that series' maximum, so zero stays at zero and
        /// the largest value lands on the rect edge. For example, a max y of 5 with size.y 100
        /// gives a factor of 20, so y = 2 maps to 40.
        /// </summary>
        private void EqualproportionDatas (Dictionary<int, List<Vector3>> datas) {
            for (int k = 0; k < datas.Count; k++) {
                var list = datas[k];

                // Find Max && Min
                float maxy = float.MinValue;
                float maxz = float.MinValue;

                for (int i = 0; i < list.Count; i++) {
                    var item = list[i];
                    if (maxy < item.y) {
                        maxy = item.y;
                    }

                    if (maxz < item.z) {
                        maxz = item.z;
                    }
                }

                // Only the maximum is used, so values below zero stay below zero after scaling.
                var width = Mathf.Abs (this.size.x / maxz);
                var height = Mathf.Abs (this.size.y / maxy);

                // Line Render position
                for (int i = 0; i < list.Count; i++) {
                    var item = list[i];
                    list[i] = new Vector3 (0, item.y * height, item.z * width);
                }

                datas[k] = list;
            }
        }

        private void SetLines (LineRenderer lineRenderer, List<Vector3> points) {
            lineRenderer.positionCount = points.Count;
            lineRenderer.SetPositions (points.ToArray ());
        }
    }

}
