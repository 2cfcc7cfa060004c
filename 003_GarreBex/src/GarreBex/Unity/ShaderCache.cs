/*
 * Records the shader of every material on the active renderers under a GameObject and later puts
 * those shaders back. Records are held one per object in a static dictionary shared by all
 * callers, and ResumeCache restores and forgets a record, doing nothing for an object never
 * cached.
 */
using GarreBex.Unity;
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GarreBex.Unity
{
    public class ShaderCache : MonoBehaviour
    {
        static Dictionary<GameObject, ShaderCacheUnit> cache = new Dictionary<GameObject, ShaderCacheUnit>();

        public static void AddCache(GameObject go)
        {
            // A second AddCache for the same object before ResumeCache throws, since
            // Dictionary.Add rejects a duplicate key.
            cache.Add(go, new ShaderCacheUnit(go));
        }

        public static void ResumeCache(GameObject go)
        {
            if (cache.ContainsKey(go))
            {
                cache[go].Resume();
                cache.Remove(go);
            }
        }

        public class ShaderCacheUnit
        {
            public Dictionary<Renderer, Shader[]> cache;

            public ShaderCacheUnit(GameObject go)
            {
                cache = new Dictionary<Renderer, Shader[]>();
                var renderers = go.GetComponentsInChildren<Renderer>();
                foreach (var item in renderers)
                {
                    cache.Add(item, Array.ConvertAll(item.materials, x => x.shader));
                }
            }

            public void Resume()
            {
                foreach (var item in cache)
                {
                    for (int i = 0; i < item.Key.materials.Length; i++)
                    {
                        // Shaders are matched to materials by slot index, so each renderer needs
                        // the same material count it had when recorded.
                        item.Key.materials[i].shader = item.Value[i];
                    }
                }
            }
        }
    }
}
