/*
 * Places instances of a prefab on a circle of the given radius around this object, in the plane
 * whose normal is normalDir. Start builds two unit axes spanning that plane. Each Update rebuilds
 * those axes when normalDir changes, recreates the instances when intervalAngle changes, then
 * repositions every instance, so radius edits show on the next frame. The instances are children
 * of this transform, placed in its local space and hidden from the hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;
using GarreBex.Unity;

namespace GarreBex.Unity
{
    public class Circle3D : MonoBehaviour
    {
        public GameObject prefab;
        public float radius = 3;
        public Vector3 normalDir = new Vector3(1, 2, 3);
        public float intervalAngle = 10;
        List<GameObject> points = new List<GameObject>();
        Vector3 lastNormalDir;
        float lastIntervalAngle;

        void Start()
        {
            CalculateOrthoBasis();
        }

        void Update()
        {
            UpdatePoints();
        }

        private void UpdatePoints()
        {
            // A step of zero or less never reaches a full turn, so nothing changes until it is
            // positive again.
            if (intervalAngle <= 0)
                return;

            if (lastNormalDir != normalDir)
            {
                lastNormalDir = normalDir;
                CalculateOrthoBasis();
            }

            // lastIntervalAngle starts at zero, so the first Update with a positive step always
            // creates the points.
            if (lastIntervalAngle != intervalAngle)
            {
                lastIntervalAngle = intervalAngle;
                points.ForEach(x => Destroy(x));
                points.Clear();
                CreatePoints();
            }

            int index = 0;
            // This loop repeats the float steps of CreatePoints exactly, so it visits the same
            // count of angles and index stays within points.
            for (float radian = 0; radian <= Mathf.PI * 2; radian += intervalAngle / 180 * Mathf.PI)
            {
                points[index].transform.localPosition = Circle3DPoint(Vector3.zero, radius, radian, dir, dir2);
                index++;
            }
        }

        Vector3 dir, dir2;

        private void CalculateOrthoBasis()
        {
            var dirs = CalculateOrthoBasis(normalDir);
            dir = dirs.Key;
            dir2 = dirs.Value;
        }

        private void CreatePoints()
        {
            for (float radian = 0; radian <= Mathf.PI * 2; radian += intervalAngle / 180 * Mathf.PI)
            {
                var go = GameObject.Instantiate(prefab, Vector3.zero, transform.rotation);
                go.transform.parent = transform;
                go.hideFlags = HideFlags.HideInHierarchy;
                points.Add(go);
            }
        }

        private KeyValuePair<Vector3, Vector3> CalculateOrthoBasis(Vector3 normalDir)
        {
            // Any vector crossed with the normal lies in the circle's plane; for the default
            // normal (1, 2, 3) this gives (0, 3, -2) before normalizing. When the normal is
            // parallel to the X axis that product is zero, so the Z axis is used instead.
            var dir = Vector3.Cross(normalDir, new Vector3(1, 0, 0));
            if (dir == Vector3.zero)
                dir = Vector3.Cross(normalDir, new Vector3(0, 0, 1));
            dir.Normalize();

            // dir2 is perpendicular to both the normal and dir, completing the in-plane basis.
            var dir2 = Vector3.Cross(normalDir, dir);
            dir2.Normalize();
            return new KeyValuePair<Vector3, Vector3>(dir, dir2);
        }

        /// <summary>
        /// Returns center + radius·(cos·dir + sin·dir2): radian 0 gives center + radius·dir, and
        /// π/2 gives center + radius·dir2.
        /// </summary>
        private Vector3 Circle3DPoint(Vector3 center, float radius, float radian, Vector3 dir, Vector3 dir2)
        {
            Vector3 p;
            var cos = Mathf.Cos(radian);
            var sin = Mathf.Sin(radian);
            p.x = center.x + radius * cos * dir.x + radius * sin * dir2.x;
            p.y = center.y + radius * cos * dir.y + radius * sin * dir2.y;
            p.z = center.z + radius * cos * dir.z + radius * sin * dir2.z;
            return p;
        }
    }
}
