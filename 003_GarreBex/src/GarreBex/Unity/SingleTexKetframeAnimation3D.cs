/*
 * Plays a sprite-sheet animation on a renderer from one texture split into a grid of columns by
 * rows. Start gives the renderer its own material copy, sets the texture, and scales it so that
 * one cell covers the surface. A coroutine then moves the texture offset from cell to cell, left
 * to right starting from the top row, at framesPerSecond. It plays once or loops depending on
 * runOnce.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace GarreBex.Unity
{
    [RequireComponent(typeof(Renderer))]
    public class SingleTexKetframeAnimation3D : MonoBehaviour
    {
        [UnityEngine.SerializeField]
        private int columns = 5;
        [UnityEngine.SerializeField]
        private int rows = 5;
        [UnityEngine.SerializeField]
        private float framesPerSecond = 25.0f;
        [UnityEngine.SerializeField]
        private bool runOnce = true;
        [UnityEngine.SerializeField]
        private bool playOnAwake = true;

        private Renderer render;
        private WaitForSeconds waitForSeconds;

        [SerializeField]
        private Texture tex;
        // Use this for initialization
        void Start()
        {
            render = GetComponent<Renderer>();
            // Copying first means later texture, scale and offset changes affect only this
            // renderer and not others that share the original material.
            render.sharedMaterial = new Material(render.sharedMaterial);
            render.sharedMaterial.mainTexture = tex;
            // With 5 columns and 5 rows the scale is (0.2, 0.2), so each cell is a fifth of the
            // texture in each direction.
            Vector2 scale = new Vector2((float)1 / columns, (float)1 / rows);
            render.sharedMaterial.SetTextureScale("_MainTex", scale);
            waitForSeconds = new WaitForSeconds(1 / framesPerSecond);

            // When false, the material is still prepared but keeps the offset it already had.
            if (playOnAwake)
            {
                StartCoroutine(UpdateTiling());
            }

        }

        public void ChangeFrame(float frameRate)
        {
            framesPerSecond = frameRate;
            waitForSeconds = new WaitForSeconds(1f / frameRate);
        }

        /// <summary>
        /// Needs Start to have run, because render is assigned there.
        /// </summary>
        public void ChangeSprite(Texture tex)
        {
            this.tex = tex;
            render.sharedMaterial.mainTexture = tex;
        }

        IEnumerator UpdateTiling()
        {
            float tempX = 0;
            float tempY = 0;
            Vector2 offset = Vector2.zero;
            do
            {


                // Offsets start at the highest row index because texture coordinates grow upward.
                // For a 5 by 5 grid the sequence is (0, 0.8), (0.2, 0.8) … (0.8, 0.8), then (0,
                // 0.6), ending at (0.8, 0).
                for (int i = rows - 1; i >= 0; i--)
                {
                    tempY = (float)i / rows;
                    for (int j = 0; j <= columns - 1; j++)
                    {
                        tempX = (float)j / columns;
                        offset.Set(tempX, tempY);
                        render.sharedMaterial.SetTextureOffset("_MainTex", offset);
                        // framesPerSecond is read on every frame, so ChangeFrame takes effect from
                        // the next cell; 25 cells at 25 fps take about one second.
                        yield return new WaitForSeconds(1 / framesPerSecond);
                    }
                }
            }
            while (!runOnce);
            yield break;

        }
    }
}
