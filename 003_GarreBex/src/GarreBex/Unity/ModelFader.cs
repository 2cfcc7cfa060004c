/*
 * Makes objects see-through by swapping each renderer's materials for fresh copies of
 * transparentMats, and puts the originals back later. The originals are kept in cache, keyed by
 * renderer, on one shared component reached through Instance; a renderer in the cache counts as
 * faded. Every static method goes through that instance: fading adds entries, UnfadeAll and
 * UnfadeAllChildren restore and remove them, and CopyMatTo reads them.
 */
using GarreBex.Unity;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GarreBex.Unity
{
    public class ModelFader : MonoBehaviour
    {
        private static ModelFader instance;

        public static ModelFader Instance
        {
            get
            {
                if (instance == null)
                {
                    // Unity's null test is also true for a destroyed instance, so the component is
                    // fetched again in that case.
                    instance = Unity3DUtility.GetOrAddComponent<ModelFader>();
                }
                return instance;
            }
        }

        public Material transparentMats;
        Dictionary<Renderer, Material[]> cache = new Dictionary<Renderer, Material[]>();
        /// <summary>
        /// 隐藏父物体下的所有子物体
        /// </summary>
        /// <param name="go"></param>
        /// <param name="exceptChildren"></param>
        public static void FadeAllChildrenExcept(GameObject go, params GameObject[] exceptChildren)
        {
            // Earlier fades are undone first, so only the objects collected here end up faded.
            UnfadeAll();
            var include = new List<GameObject>();
            FindInclude(go, exceptChildren, include);
            Fade(include.ToArray());
        }

        private static void FindInclude(GameObject go, GameObject[] children, List<GameObject> includes)
        {
            // An excepted object stops the walk, so its whole subtree stays opaque; if the root
            // itself is excepted, nothing is faded.
            if (!Array.Exists(children, x => x == go))
            {
                if (!includes.Contains(go))
                    includes.Add(go);
                foreach (Transform item in go.transform)
                {
                    FindInclude(item.gameObject, children, includes);
                }
            }
        }

        public static void FadeAllChildren(params GameObject[] gos)
        {
            if (gos == null || gos.Length == 0)
            {
                return;
            }
            for (int i = 0; i < gos.Length; i++)
            {
                // Fade looks only at each object's own renderer, so the renderers under each root,
                // inactive ones included, are turned into their objects first.
                Fade(Array.ConvertAll(gos[i].GetComponentsInChildren<Renderer>(true), x => x.gameObject));
            }
        }

        public static void UnfadeAllChildren(params GameObject[] gos)
        {
            if (gos == null || gos.Length == 0)
            {
                return;
            }
            for (int i = 0; i < gos.Length; i++)
            {
                var renderers = gos[i].GetComponentsInChildren<Renderer>(true);
                foreach (var item in renderers)
                {
                    if (item == null)
                        continue;
                    if (Instance.cache.ContainsKey(item))
                    {
                        // Restores originals and forgets them, so a later fade saves them again.
                        item.materials = Instance.cache[item];
                        Instance.cache.Remove(item);
                    }
                }
            }
        }

        public static void Fade(params GameObject[] gos)
        {
            Instance.Fade_(gos);
        }

        public static void FadeOnly(params GameObject[] gos)
        {
            Instance.FadeOnly_(gos);
        }

        public static void UnfadeAll()
        {
            Instance.UnfadeAll_();
        }

        void Fade_(params GameObject[] gos)
        {
            if (gos == null || gos.Length == 0)
            {
                return;
            }
            for (int i = 0; i < gos.Length; i++)
            {
                var renderer = gos[i].GetComponent<Renderer>();
                if (renderer == null)
                    continue;
                // Skipping a renderer already in cache keeps the originals stored by its first
                // fade, so fading the same object twice changes nothing.
                if (cache.ContainsKey(renderer))
                    continue;

                cache.Add(renderer, renderer.materials);

                // One new transparent material per original slot, so a renderer with three
                // materials gets three separate copies.
                Material[] newmats = new Material[renderer.materials.Length];

                for (int j = 0; j < newmats.Length; j++)
                {
                    newmats[j] = new Material(transparentMats);
                }

                renderer.materials = newmats;
            }
        }

        void FadeOnly_(GameObject[] gos)
        {
            // Clearing every earlier fade first leaves only the given objects faded.
            UnfadeAll_();
            if (gos == null || gos.Length == 0)
            {
                return;
            }
            for (int i = 0; i < gos.Length; i++)
            {
                var renderer = gos[i].GetComponent<Renderer>();
                if (renderer == null)
                    continue;

                cache.Add(renderer, renderer.materials);

                Material[] newmats = new Material[renderer.materials.Length];

                for (int j = 0; j < newmats.Length; j++)
                {
                    newmats[j] = new Material(transparentMats);
                }

                renderer.materials = newmats;
            }
        }

        void UnfadeAll_()
        {
            foreach (var item in cache)
            {
                // Renderers destroyed since they were faded test false and are skipped; the cache
                // is emptied either way.
                if (item.Key)
                    item.Key.materials = item.Value;
            }

            cache.Clear();
        }

        public static void CopyMatTo(GameObject from, GameObject to)
        {
            // Renderers are paired by their index in each hierarchy, so both trees must list them
            // in the same order; a count mismatch is only logged.
            var fromRen = from.GetComponentsInChildren<Renderer>(true);
            var toRen = to.GetComponentsInChildren<Renderer>(true);
            if (fromRen.Length != toRen.Length)
            {
                Debuger.LogError("Renderer' Count is not equal between from and to");
            }
            for (int i = 0; i < fromRen.Length; i++)
            {
                var item = fromRen[i];
                // Only faded renderers of from are copied, which gives to the original materials
                // of from, not its transparent ones.
                if (Instance.cache.ContainsKey(item))
                {
                    var mats = Instance.cache[item];
                    toRen[i].materials = mats;
                }
            }
        }
    }
}
