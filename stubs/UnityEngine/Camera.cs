// Stand-in for UnityEngine.Camera: perspective and orthographic projection between world, viewport and screen,
// Camera.main by tag, target textures. Nothing is drawn.
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [System.Flags]
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        public float nearClipPlane { get; set; } = 0.3f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        public int cullingMask { get; set; } = -1;

        public float depth { get; set; }

        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        public RenderTexture targetTexture { get; set; }

        public DepthTextureMode depthTextureMode { get; set; }

        /// <summary>Camera space looks down -z, as the engine's is.</summary>
        public Matrix4x4 cameraToWorldMatrix => Matrix4x4.TRS(transform.position, transform.rotation, new Vector3(1, 1, -1));

        internal static void ResetAll() { }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().Where(c => c.enabled && c.CompareTag("MainCamera")).OrderBy(c => c.depth).FirstOrDefault();

        public static Camera[] allCameras => Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();

        /// <summary>What the screen shows where nothing is drawn: the main camera's background.</summary>
        internal static Color ScreenColor { get { var c = main; return c != null ? c.backgroundColor : Color.black; } }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
        }

        public int pixelWidth => (int)pixelRect.width;

        public int pixelHeight => (int)pixelRect.height;

        /// <summary>
        /// Equals pixelWidth here; in Unity the scaled size follows dynamic resolution scaling.
        /// </summary>
        public int scaledPixelWidth => pixelWidth;

        public int scaledPixelHeight => pixelHeight;

        public float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;

        private Vector2 HalfExtent(float z) => orthographic
            ? new Vector2(orthographicSize * aspect, orthographicSize)
            : new Vector2(Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z * aspect, Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var half = HalfExtent(Mathf.Abs(local.z) < 1e-6f ? 1e-6f : local.z);
            return new Vector3(local.x / half.x * 0.5f + 0.5f, local.y / half.y * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var half = HalfExtent(position.z);
            var local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Ray ViewportPointToRay(Vector3 position)
        {
            var near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            var dir = orthographic ? transform.forward : near - transform.position;
            return new Ray(near, dir);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

        /// <summary>Each enabled camera "renders": image effects on it get OnRenderImage with its source and destination.</summary>
        internal static void RenderAll()
        {
            foreach (var cam in allCameras)
            {
                RenderTexture src = null;
                // Every active effect gets the same source and the camera's target as destination;
                // Unity instead chains several effects, feeding each one's output to the next, and
                // only the last writes to the target.
                foreach (var b in cam.GetComponents<MonoBehaviour>())
                {
                    var m = b.GetType().GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(RenderTexture), typeof(RenderTexture) }, null);
                    if (m == null || !b.isActiveAndEnabled) continue;
                    if (src == null) src = new RenderTexture(cam.pixelWidth, cam.pixelHeight, 24) { m_Clear = cam.backgroundColor };
                    try { m.Invoke(b, new object[] { src, cam.targetTexture }); }
                    catch (TargetInvocationException e) { EngineHost.LogException(e.InnerException); }
                }
            }
        }

        /// <summary>Renders into the target texture: with nothing drawn, that is the clear colour.</summary>
        public void Render()
        {
            // Only the clear colour is recorded here; Unity's Render draws the scene the camera
            // sees into the texture.
            if (targetTexture != null) targetTexture.m_Clear = backgroundColor;
        }
    }
}
