/*
 * Provides three comparers that order GameObjects by one axis of their world position, for use
 * with sorts such as List.Sort.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GarreBex.Unity
{
    public class GameObjectXComparer : IComparer<GameObject>
    {
        public int Compare(GameObject left, GameObject right)
        {
            // transform.position is the world coordinate, so parenting does not change the order.
            // Equal coordinates compare as 0, and an unstable sort leaves their relative order
            // unfixed.
            return left.transform.position.x.CompareTo(right.transform.position.x);
        }
    }

    public class GameObjectYComparer : IComparer<GameObject>
    {
        public int Compare(GameObject left, GameObject right)
        {
            return left.transform.position.y.CompareTo(right.transform.position.y);
        }
    }

    public class GameObjectZComparer : IComparer<GameObject>
    {
        public int Compare(GameObject left, GameObject right)
        {
            return left.transform.position.z.CompareTo(right.transform.position.z);
        }
    }
}
