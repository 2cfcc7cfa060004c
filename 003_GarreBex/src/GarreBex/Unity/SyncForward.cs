/*
 * Each frame while a target is set, turns this object so its forward axis matches the target's.
 */
using GarreBex.Unity;
using UnityEngine;

namespace GarreBex.Unity
{
    public class SyncForward : MonoBehaviour
    {
        [SerializeField]private Transform target;
        
        void Update ()
        {
            if(target)
            {
                transform.forward = target .forward;
            }
        }
    }
}
