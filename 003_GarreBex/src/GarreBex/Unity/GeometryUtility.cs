/*
 * Builds points on a circle that lies in an arbitrary plane in 3D. CalculateOrthoBasis derives two
 * unit vectors perpendicular to the plane normal and to each other, which can serve as the dir and
 * dir2 arguments of Circle3DPoint. Circle3DPoint places one point at a given angle, and
 * Circle3DPoints samples the full turn.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace GarreBex.Unity
{
    public class GeometryUtility
    {
        public static KeyValuePair<Vector3,Vector3> CalculateOrthoBasis(Vector3 normalDir)
        {
            // Crossing with the X axis gives zero when normalDir lies along X, which is why the Z
            // axis is tried next. For example, normalDir (0, 1, 0) gives (0, 0, -1) here and (-1,
            // 0, 0) for the second vector.
            Vector3 baseVectorX = Vector3.Cross(normalDir, new Vector3( 1, 0, 0));
            if(baseVectorX == Vector3.zero)
            {
                baseVectorX = Vector3.Cross(normalDir, new Vector3(0, 0, 1));
            }
            // Normalizing both results keeps the basis at unit length even when normalDir is not.
            baseVectorX.Normalize();
            Vector3 baseVectorY = Vector3.Cross(normalDir, baseVectorX);
            baseVectorY.Normalize();
            return new KeyValuePair<Vector3, Vector3>(baseVectorX, baseVectorY);
        }

        public static Vector3 Circle3DPoint(Vector3 center,float radius,float radian,Vector3 dir,Vector3 dir2)
        {
            Vector3 result;
            float sin=Mathf.Sin(radian);
            float cos=Mathf.Cos(radian);
            // Computes center plus radius times (cos along dir plus sin along dir2), so radian 0
            // lands at center + radius * dir; the circle is round only when dir and dir2 are unit
            // length and perpendicular.
            result.x = center.x + radius * cos*dir.x + radius * sin * dir2.x;
            result.y = center.y + radius * cos*dir.y + radius * sin * dir2.y;
            result.z = center.z + radius * cos * dir.z + radius * sin * dir2.z;
            return result;
        }

        public static List<Vector3> Circle3DPoints(Vector3 center, float radius,float intervalAngle, Vector3 dir, Vector3 dir2)
        {
            List<Vector3> pointArray=new List<Vector3>();
            // Each step adds intervalAngle degrees, as Circle3D does, so intervalAngle must be positive.
            for (float radian = 0; radian <= Mathf.PI*2; radian += intervalAngle / 180 * Mathf.PI)
            {
                // With intervalAngle 90 the angles 0, π/2, π, 3π/2 and 2π give five points, the
                // last repeating the first. For steps that do not add up exactly, float rounding
                // decides whether that closing point is produced.
                pointArray.Add(Circle3DPoint(center, radius, radian, dir, dir2));
            }
            return pointArray;
        }
    }
}
