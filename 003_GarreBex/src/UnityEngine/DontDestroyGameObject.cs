/*
 * Keeps its GameObject alive across scene loads once Start runs; a non-root object logs a warning,
 * but the call is still made.
 */
using UnityEngine;
using UnityEngine.UI;
namespace UnityEngine
{
    /// <summary>
    /// 在场景移至DonDestroyOnLoad
    /// </summary>
    public class DontDestroyGameObject : MonoBehaviour
    {
        void Start()
        {
            if (transform.parent != null)
            {
                Debug.LogWarning(GetType().FullName + " only used by root GameObjects!");
            }
            DontDestroyOnLoad(gameObject);
        }
    } 
}
