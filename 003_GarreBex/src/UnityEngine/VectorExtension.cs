/*
 * Converts Euler-angle arrays into rotation arrays, and prints Vector2, Vector3 and Vector4 as
 * parenthesised, comma-separated components built from each float's own ToString.
 */
using UnityEngine;
using System;

namespace UnityEngine
{
    public static class VectorExtension
    {
        public static Quaternion[] ToQuaternionArray(this Vector3[] vecs)
        {
            return Array.ConvertAll<Vector3, Quaternion>(vecs, x => Quaternion.Euler(x));
        }

        public static string FixedToString(this Vector4 vector4)
        {
            // float.ToString follows the current culture, so where the decimal mark is a comma,
            // 1.5 prints as 1,5 and runs into the separators.
            return "(" + vector4.x.ToString() + "," + vector4.y.ToString() + "," + vector4.z.ToString() + "," + vector4.w.ToString() + ")";
        }

        public static string FixedToString(this Vector3 vector3)
        {
            return "(" + vector3.x.ToString() + "," + vector3.y.ToString() + "," + vector3.z.ToString() + ")";
        }

        public static string FixedToString(this Vector2 vector2)
        {
            return "(" + vector2.x.ToString() + "," + vector2.y.ToString() + ")";
        }
    }
}
