/*
 * Lines an object up in front of a camera, scales it from its distance, and paints it with a
 * two-color gradient texture built at start. AdjustScreen keeps the object's distance along the
 * chosen axis, copies the camera's other two coordinates and then sets the scale. SetColors then
 * builds a 256 by 256 texture and assigns it to the renderer's material.
 */
using UnityEngine;

namespace GarreBex.Unity {
    public class Gradient3D : MonoBehaviour {
        [SerializeField] private Camera matchCamera;
        [SerializeField] private Direction direction;
        [SerializeField] private Color color_top;
        [SerializeField] private Color color_bottom;
        [SerializeField] private bool isTest;

        void Start () {
            this.AdjustScreen ();
            this.SetColors ();
        }

        private void AdjustScreen () {
            float distance = 0;
            switch (this.direction) {
                case Direction.X:
                    distance = Mathf.Abs (transform.position.x - matchCamera.transform.position.x);
                    this.SetPositionY (matchCamera.transform.position.y);
                    this.SetPositionZ (matchCamera.transform.position.z);
                    break;
                case Direction.Y:
                    distance = Mathf.Abs (transform.position.y - matchCamera.transform.position.y);
                    this.SetPositionX (matchCamera.transform.position.x);
                    this.SetPositionZ (matchCamera.transform.position.z);
                    break;
                case Direction.Z:
                    distance = Mathf.Abs (transform.position.z - matchCamera.transform.position.z);
                    this.SetPositionX (matchCamera.transform.position.x);
                    this.SetPositionY (matchCamera.transform.position.y);
                    break;
            }

            // For a distance of 10, 10 * tan 30° * 0.4 ≈ 2.31. On a 1920 by 1080 camera the width
            // is 2.31 / 1080 * 1920 ≈ 4.10. Height goes to local x and width goes to local z.
            float height = distance * Mathf.Tan (Mathf.Deg2Rad * 30) * 0.4f;
            float width = height / this.matchCamera.scaledPixelHeight * this.matchCamera.scaledPixelWidth;
            this.SetLocalScale (new Vector3 (height, 1, width));

        }

        private void SetColors () {
            Renderer r = GetComponent<Renderer> ();
            Texture2D texture = new Texture2D (256, 256);
            for (int i = 0; i < texture.height; i++) {
                // The blend factor is i/256, so column 0 is color_top and column 255 stops just
                // short of color_bottom. Because i is passed as the x argument of SetPixel, the
                // gradient runs along the texture's horizontal axis.
                Color col = Color.Lerp (color_top, color_bottom, ((float) i / (float) texture.height));
                for (int j = 0; j < texture.width; j++) {
                    texture.SetPixel (i, j, col);
                }
            }
            texture.Apply ();
            r.material.mainTexture = texture;
        }

        public enum Direction {
            X,
            Y,
            Z
        }

    }
}
