/*
 * Fades whatever stands between a camera and an object. Every 30th frame, a ray cast from the
 * camera to the object collects all hits. Save swaps each newly hit renderer's shader for a
 * translucent one and records the original; Clear then puts the original shader back on recorded
 * objects that are no longer hit and forgets them. The dictionary keyed by GameObject is the state
 * the two share.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace GarreBex.Unity
{
    public class Obstacle2Translucence : MonoBehaviour
    {
        /// <summary>
        /// 无碰撞体的话，则无法被射线检测，因而无法透明化.
        /// </summary>
        public static void StartO2T(GameObject go, Camera cam = null)
        {
            go.GetOrAddComponent<Obstacle2Translucence>(x =>
            {
                // The object passed in is the one the camera looks at; a null camera becomes
                // Camera.main.
                x.Init(go, cam == null ? Camera.main : cam);
            });
        }

        public static void StopO2T(GameObject go)
        {
            var x = go.GetComponent<Obstacle2Translucence>();
            if (x != null)
            {
                Destroy(x);
            }
        }


        /// <summary>
        /// Each entry keeps the shader a renderer had before fading, so it can be put back later.
        /// </summary>
        private Dictionary<GameObject, RaycastUnit> cacheDic = new Dictionary<GameObject, RaycastUnit>();
        private struct RaycastUnit
        {
            internal GameObject hit;
            internal Renderer render;
            internal Shader shader;

            internal RaycastUnit(GameObject hit, Renderer render, Shader shader)
            {
                this.hit = hit;
                this.render = render;
                this.shader = shader;
            }
        }

        private Transform player;
        private Transform rayCamera;

        private List<RaycastHit> hits;

        private void Init(GameObject player, Camera rayCamera)
        {
            this.player = player.transform;
            this.rayCamera = rayCamera.transform;

            if (!this.rayCamera)
            {
                this.rayCamera = Camera.main.transform;
            }
        }
        private void Update()
        {
            // At 60 fps the check runs twice a second; the cast length equals the camera-to-object
            // distance, so nothing behind the object is hit.
            if (Time.frameCount % 30 == 0 && player && rayCamera)
            {
                hits = Physics.RaycastAll(rayCamera.position, player.position - rayCamera.position, Vector3.Distance(player.position, rayCamera.position)).ToList();
                Save(hits);
                Clear(hits);
            }
        }

        private void Save(List<RaycastHit> hitInfos)
        {
            for (int i = 0; i < hitInfos.Count; i++)
            {
                RaycastHit hitInfo = hitInfos[i];
                // The object is recognised by name, so any collider sharing its name is also left
                // alone; skipping keys already cached keeps the translucent shader from being
                // recorded as the original.
                if (hitInfo.collider.name != player.name && !cacheDic.ContainsKey(hitInfo.collider.gameObject))
                {
                    Renderer render = hitInfo.collider.GetComponent<Renderer>();
                    if (render)
                    {
                        // render.material gives this renderer its own material instance, so the
                        // change touches no shared asset.
                        cacheDic.Add(hitInfo.collider.gameObject, new RaycastUnit(hitInfo.collider.gameObject, render, render.material.shader));
                        render.material.shader = Shader.Find("Transparent/Diffuse");
                        render.material.color = new Color(render.material.color.r, render.material.color.g, render.material.color.b, 0.3f);
                    }
                }
            }
        }

        private void Clear(List<RaycastHit> hitInfos)
        {
            // Keys are copied to a list because entries are removed from the dictionary during the
            // loop.
            List<GameObject> cacheGos = cacheDic.Keys.ToList();

            for (int i = 0, length = cacheGos.Count; i < length; i++)
            {
                // An obstacle stays faded as long as any hit in this cast belongs to it.
                if (!hitInfos.Exists(x => x.collider.gameObject == cacheGos[i]))
                {
                    // A destroyed obstacle has nothing to restore; its entry is just dropped.
                    if (cacheDic[cacheGos[i]].render)
                        cacheDic[cacheGos[i]].render.material.shader = cacheDic[cacheGos[i]].shader;
                    cacheDic.Remove(cacheGos[i]);
                }
            }
        }
    }

}
