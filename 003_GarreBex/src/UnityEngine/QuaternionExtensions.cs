/*
 * Converts an array of rotations into a new array of their Euler angles, element by element, with
 * Array.ConvertAll.
 */
using UnityEngine;
using System;

namespace UnityEngine
{
    public static class QuaternionExtensions
    {
        public static Vector3[] ToEulerAnglesArray(this Quaternion[] quas)
        {
            return Array.ConvertAll<Quaternion, Vector3>(quas, x => x.eulerAngles);
        }
    }
}
