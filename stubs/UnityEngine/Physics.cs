// Stand-in for the engine's physics as a headless run needs it: colliders as world bounds, raycasts with layer masks,
// trigger enter/stay/exit, CharacterController moves blocked by solid colliders, and the OnMouse* messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct LayerMask
    {
        private static readonly string[] names = new string[32];

        private int m_Mask;

        internal static void Reset()
        {
            Array.Clear(names, 0, names.Length);
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
        }

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;

        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l != -1) mask |= 1 << l; }
            return mask;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collider : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        [field: SerializeField] public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>
        /// Every collider here is treated as the axis-aligned world box around its local bounds, so
        /// spheres, capsules and meshes are raycast and overlapped as boxes, unlike Unity, which
        /// tests the collider's real shape.
        /// </summary>
        internal virtual Bounds LocalBounds
        {
            get
            {
                var f = GetComponent<MeshFilter>();
                return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);
            }
        }

        public Bounds bounds => Renderer.LocalBoundsToWorld(transform, LocalBounds);

        internal bool Live => m_Enabled && !m_Destroyed && gameObject.activeInHierarchy;

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            var b = bounds;
            // As in the engine, a ray that starts inside a collider does not hit it.
            if (!Live || b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > maxDistance) return false;
            var p = ray.GetPoint(d);
            var n = p - b.center;
            var e = b.extents;
            var rel = new Vector3(e.x > 0 ? n.x / e.x : 0, e.y > 0 ? n.y / e.y : 0, e.z > 0 ? n.z / e.z : 0);
            var ax = Mathf.Abs(rel.x) >= Mathf.Abs(rel.y) && Mathf.Abs(rel.x) >= Mathf.Abs(rel.z) ? new Vector3(Mathf.Sign(rel.x), 0, 0)
                : Mathf.Abs(rel.y) >= Mathf.Abs(rel.z) ? new Vector3(0, Mathf.Sign(rel.y), 0) : new Vector3(0, 0, Mathf.Sign(rel.z));
            hitInfo = new RaycastHit { point = p, distance = d, collider = this, normal = ax };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBounds => new Bounds(center, size);
    }

    public class SphereCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBounds => new Bounds(center, Vector3.one * radius * 2);
    }

    public class CapsuleCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        [field: SerializeField] public float height { get; set; } = 2f;
        [field: SerializeField] public int direction { get; set; } = 1;
        internal override Bounds LocalBounds
        {
            get
            {
                var size = Vector3.one * radius * 2;
                size[direction] = Mathf.Max(height, radius * 2);
                return new Bounds(center, size);
            }
        }
    }

    public class MeshCollider : Collider
    {
        [field: SerializeField] public Mesh sharedMesh { get; set; }
        internal override Bounds LocalBounds => sharedMesh != null ? sharedMesh.bounds : base.LocalBounds;
    }

    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }

        internal override Bounds LocalBounds => new Bounds(center, new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2));

        /// <summary>Moves by motion unless a solid (non-trigger) collider would be entered; a blocked axis stays put.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            var start = transform.position;
            var flags = CollisionFlags.None;
            // Moving one axis at a time with no sliding, slope limit, step offset or skin width
            // differs from Unity's CharacterController, which slides along what it hits and climbs
            // steps up to its stepOffset.
            for (int axis = 0; axis < 3; axis++)
            {
                if (motion[axis] == 0) continue;
                var before = transform.position;
                var step = Vector3.zero;
                step[axis] = motion[axis];
                transform.position = before + step;
                if (Physics.Overlapping(this).Any(c => !c.isTrigger))
                {
                    transform.position = before;
                    flags |= axis == 1 ? (motion.y < 0 ? CollisionFlags.Below : CollisionFlags.Above) : CollisionFlags.Sides;
                }
            }
            collisionFlags = flags;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            return flags;
        }

    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Velocity is only stored here, and nothing moves the body by it or applies gravity,
        /// unlike a Unity Rigidbody, whose velocity the physics step integrates.
        /// </summary>
        public Vector3 velocity { get; set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int AllLayers = -1;

        private static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
        private static GameObject mouseOver, mouseDown;

        public static bool queriesHitTriggers { get; set; } = true;

        internal static void Reset()
        {
            touching.Clear();
            mouseOver = mouseDown = null;
            queriesHitTriggers = true;
            LayerMask.Reset();
        }

        private static IEnumerable<Collider> Live() => Object.FindObjectsOfType<Collider>().Where(c => c.Live);

        internal static IEnumerable<Collider> Overlapping(Collider self)
        {
            var b = self.bounds;
            return Live().Where(c => c != self && !c.transform.IsChildOf(self.transform) && !self.transform.IsChildOf(c.transform) && c.bounds.Intersects(b));
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            bool triggers = queryTriggerInteraction == QueryTriggerInteraction.Collide || (queryTriggerInteraction == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            var hits = new List<RaycastHit>();
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !triggers)) continue;
                if (c.Raycast(ray, out var hit, maxDistance)) hits.Add(hit);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => RaycastAll(new Ray(origin, direction), maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => RaycastAll(ray, maxDistance, layerMask).Length > 0;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
            => Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

        /// <summary>Trigger messages for pairs where one collider is a trigger and one side has a Rigidbody or CharacterController.</summary>
        internal static void StepTriggers()
        {
            var live = Live().ToList();
            var bounds = live.Select(c => c.bounds).ToArray();
            var moves = live.Select(Moves).ToArray();
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (!moves[i] && !moves[j]) continue;
                    if (a.transform.root == b.transform.root && a.attachedRigidbody == b.attachedRigidbody) continue;
                    if (bounds[i].Intersects(bounds[j])) now.Add(Pair(a, b));
                }
            foreach (var p in now)
                Send(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var p in touching.Where(p => !now.Contains(p)).ToArray())
                if (p.Key && p.Value) Send(p, "OnTriggerExit");
            touching = now;
        }

        private static bool Moves(Collider c) => c is CharacterController || c.attachedRigidbody != null;

        private static KeyValuePair<Collider, Collider> Pair(Collider a, Collider b) => a.GetInstanceID() < b.GetInstanceID() ? new KeyValuePair<Collider, Collider>(a, b) : new KeyValuePair<Collider, Collider>(b, a);

        private static void Send(KeyValuePair<Collider, Collider> p, string message)
        {
            p.Key.gameObject.SendMessage(message, p.Value, SendMessageOptions.DontRequireReceiver);
            if (p.Key && p.Value) p.Value.gameObject.SendMessage(message, p.Key, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>OnMouseEnter/Over/Exit/Down/Drag/Up/UpAsButton for the collider under the mouse, seen by the main camera.</summary>
        internal static void SendMouseEvents()
        {
            var cam = Camera.main;
            GameObject hit = null;
            if (cam != null && RaycastAll(cam.ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, cam.cullingMask & DefaultRaycastLayers) is RaycastHit[] hits && hits.Length > 0)
                hit = hits[0].collider.gameObject;
            if (mouseOver != hit)
            {
                if (mouseOver) mouseOver.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
                mouseOver = hit;
                if (hit) hit.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
            }
            if (hit) hit.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
            if (Input.GetMouseButtonDown(0) && hit)
            {
                mouseDown = hit;
                hit.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }
            else if (Input.GetMouseButton(0) && mouseDown)
                mouseDown.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
            if (Input.GetMouseButtonUp(0) && mouseDown)
            {
                var down = mouseDown;
                mouseDown = null;
                down.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                if (down && down == hit) down.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
