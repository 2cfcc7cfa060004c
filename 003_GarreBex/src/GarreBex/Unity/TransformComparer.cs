/*
 * Provides three comparers that order transforms by one axis of their world position, for sorting
 * methods that take an IComparer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GarreBex.Unity
{
    public class TransformXComparer : IComparer<Transform>
    {
        public int Compare(Transform left, Transform right)
        {
            // position is the world coordinate, so children of different parents compare by where
            // they are in the scene, not by their local offsets.
            return left.position.x.CompareTo(right.position.x);
        }
    }

    public class TransformYComparer : IComparer<Transform>
    {
        public int Compare(Transform left, Transform right)
        {
            return left.position.y.CompareTo(right.position.y);
        }
    }

    public class TransformZComparer : IComparer<Transform>
    {
        public int Compare(Transform left, Transform right)
        {
            return left.position.z.CompareTo(right.position.z);
        }
    }
}
