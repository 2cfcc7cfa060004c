// Stand-in for the engine's rendering objects as state: materials and their properties, shaders by name, renderers,
// meshes and bounds, textures with real pixels and PNG encoding, sprites, fonts and text assets. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public enum TextureWrapMode { Repeat, Clamp }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class Shader : Object
    {
        private static readonly string[] builtin = { "Standard", "Diffuse", "Transparent/Diffuse", "Unlit/Texture", "Unlit/Color", "UI/Default", "Sprites/Default", "Hidden/Internal-Colored" };
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        internal static void Reset()
        {
            shaders.Clear();
            foreach (var n in builtin) Register(n);
        }

        /// <summary>For the host: makes a project shader findable by name, as the build would include it.</summary>
        public static Shader Register(string name) => shaders[name] = new Shader { name = name };

        public static Shader Find(string name) => name != null && shaders.TryGetValue(name, out var s) ? s : null;

        /// <summary>
        /// Always true here, whereas in Unity it is false when the shader cannot run on the current
        /// graphics device.
        /// </summary>
        public bool isSupported => true;
    }

    public class Material : Object
    {
        private Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Shader shader { get; set; }

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Properties = new Dictionary<string, object>(source.m_Properties);
        }

        private T Get<T>(string property, T fallback) => m_Properties.TryGetValue(property, out var v) && v is T t ? t : fallback;

        /// <summary>
        /// _Color and _MainTex count as present for every material whatever its shader, whereas in
        /// Unity HasProperty depends on the properties the shader declares.
        /// </summary>
        public bool HasProperty(string name) => m_Properties.ContainsKey(name) || name == "_Color" || name == "_MainTex";

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public Vector2 mainTextureOffset { get => Get("_MainTex_ST_Offset", Vector2.zero); set => SetTextureOffset("_MainTex", value); }

        public void SetColor(string name, Color value) => m_Properties[name] = value;

        public Color GetColor(string name) => Get(name, Color.white);

        public void SetFloat(string name, float value) => m_Properties[name] = value;

        public float GetFloat(string name) => Get(name, 0f);

        public void SetMatrix(string name, Matrix4x4 value) => m_Properties[name] = value;

        public void SetTexture(string name, Texture value) => m_Properties[name] = value;

        public Texture GetTexture(string name) => Get<Texture>(name, null);

        public void SetTextureOffset(string name, Vector2 value) => m_Properties[name + "_ST_Offset"] = value;

        public void SetTextureScale(string name, Vector2 value) => m_Properties[name + "_ST_Scale"] = value;

        public Vector2 GetTextureScale(string name) => Get(name + "_ST_Scale", Vector2.one);

    }

    public class Renderer : Component
    {
        [SerializeField] internal Material[] m_Materials = new Material[0];
        private bool m_Instanced;

        [field: SerializeField] public bool enabled { get; set; } = true;

        /// <summary>Reading material or materials gives this renderer its own copies, as the engine does.</summary>
        public Material[] materials
        {
            get
            {
                if (!m_Instanced)
                {
                    m_Materials = m_Materials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                    m_Instanced = true;
                }
                return (Material[])m_Materials.Clone();
            }
            set { m_Materials = (Material[])value.Clone(); m_Instanced = true; }
        }

        public Material material
        {
            get { var m = materials; return m.Length > 0 ? m[0] : null; }
            set { materials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set { m_Materials = (Material[])value.Clone(); m_Instanced = false; }
        }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set { sharedMaterials = new[] { value }; }
        }

        public virtual Bounds bounds => LocalBoundsToWorld(transform, LocalBounds);

        internal virtual Bounds LocalBounds => GetComponent<MeshFilter>() is MeshFilter f && f.sharedMesh != null ? f.sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);

        internal static Bounds LocalBoundsToWorld(Transform t, Bounds local)
        {
            var m = t.localToWorldMatrix;
            var world = new Bounds(m.MultiplyPoint(local.center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                world.Encapsulate(m.MultiplyPoint(corner));
            }
            return world;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        private readonly Dictionary<int, float> m_BlendShapeWeights = new Dictionary<int, float>();

        [field: SerializeField] public Mesh sharedMesh { get; set; }

        internal override Bounds LocalBounds => sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.one);

        public void SetBlendShapeWeight(int index, float value) => m_BlendShapeWeights[index] = value;

        public float GetBlendShapeWeight(int index) => m_BlendShapeWeights.TryGetValue(index, out var w) ? w : 0f;
    }

    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];

        public Bounds bounds { get; set; } = new Bounds(Vector3.zero, Vector3.one);

        public Vector3[] vertices
        {
            get => (Vector3[])m_Vertices.Clone();
            set { m_Vertices = (Vector3[])value.Clone(); RecalculateBounds(); }
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }
    }

    public class MeshFilter : Component
    {
        [field: SerializeField] public Mesh sharedMesh { get; set; }

        /// <summary>
        /// Reading mesh returns the shared mesh itself, unlike Unity, where the first read of mesh
        /// makes an instance copy owned by this filter.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];

        public Color startColor { get; set; } = Color.white;

        public Color endColor { get; set; } = Color.white;

        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, value);
        }

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;

        public Vector3 GetPosition(int index) => m_Positions[index];

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < m_Positions.Length; i++) m_Positions[i] = positions[i];
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }

        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        private Color32[] m_Pixels;

        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The mipChain argument is ignored and only one level of pixels is kept, whereas in Unity
        /// it decides whether mipmap levels are allocated.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width;
            this.height = height;
            format = textureFormat;
            m_Pixels = Enumerable.Repeat(new Color32(205, 205, 205, 205), width * height).ToArray();
        }

        private int Index(int x, int y)
        {
            x = wrapMode == TextureWrapMode.Clamp ? Mathf.Clamp(x, 0, width - 1) : ((x % width) + width) % width;
            y = wrapMode == TextureWrapMode.Clamp ? Mathf.Clamp(y, 0, height - 1) : ((y % height) + height) % height;
            return y * width + x;
        }

        public void SetPixel(int x, int y, Color color) => m_Pixels[Index(x, y)] = color;

        public Color GetPixel(int x, int y) => m_Pixels[Index(x, y)];

        /// <summary>
        /// Apply does nothing here because pixels are only held in memory, whereas in Unity it
        /// uploads the set pixels to the GPU, and without it drawing still shows the old ones.
        /// </summary>
        public void Apply() { }

        public void Apply(bool updateMipmaps) { }

        /// <summary>Reads the active render texture, or the screen (cleared to the camera's background) when none is active.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            var rt = RenderTexture.active;
            Color32 screen = Camera.ScreenColor;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int dx = destX + x, dy = destY + y;
                    int sx = (int)source.x + x, sy = (int)source.y + y;
                    if (dx < 0 || dy < 0 || dx >= width || dy >= height || rt != null && (sx >= rt.width || sy >= rt.height)) continue;
                    m_Pixels[dy * width + dx] = rt != null ? rt.Pixel(sx, sy) : screen;
                }
        }

        /// <summary>
        /// Only 8-bit, non-interlaced, non-palette PNG data decodes here, and anything else returns
        /// false, whereas in Unity LoadImage also reads JPG and palette PNG images.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            var decoded = Png.Decode(data, out int w, out int h);
            if (decoded == null) return false;
            width = w; height = h; m_Pixels = decoded;
            return true;
        }

        public byte[] EncodeToPNG() => Png.Encode(m_Pixels, width, height, format != TextureFormat.RGB24);
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        internal Color m_Clear = Color.black;

        public int depth { get; set; }

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }

        /// <summary>
        /// Every pixel reads as the clear colour because nothing is rendered, unlike Unity, where a
        /// render texture holds what was drawn into it.
        /// </summary>
        internal Color32 Pixel(int x, int y) => m_Clear;

        /// <summary>
        /// Create and Release allocate and free nothing here, whereas in Unity they create and free
        /// the texture's GPU surface.
        /// </summary>
        public bool Create() => true;

        public void Release() { }
    }

    public static class Graphics
    {
        /// <summary>Copies source into dest as far as a headless run keeps pixels: the clear colour of a render texture.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat = null)
        {
            if (dest != null && source is RenderTexture s) dest.m_Clear = s.m_Clear;
        }
    }

    public static class GUI
    {
        /// <summary>
        /// Nothing is drawn here, whereas in Unity this draws the texture within the screen
        /// rectangle during OnGUI.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Vector2 pivot { get; private set; }

        public Bounds bounds => new Bounds(new Vector3(rect.width / 200f - pivot.x / 100f, rect.height / 200f - pivot.y / 100f), new Vector3(rect.width / 100f, rect.height / 100f));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), name = texture != null ? texture.name : "" };
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }

        public TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public string text => Encoding.UTF8.GetString(m_Bytes);

        public byte[] bytes => (byte[])m_Bytes.Clone();
    }

    public struct CharacterInfo
    {
        public int index;
        public int advance;
        public int size;
        public FontStyle style;
    }

    /// <summary>A font measures glyphs the way a dynamic font does: wide (CJK) characters a full em, others half.</summary>
    public class Font : Object
    {
        public Font() { }

        public Font(string name) { this.name = name; }

        public bool dynamic => true;

        public int fontSize { get; set; } = 14;

        internal static int Advance(char c, int size) => c >= 0x2E80 ? size : (size + 1) / 2;

        /// <summary>
        /// This does nothing here because every character already measures, so GetCharacterInfo
        /// always returns true, whereas in Unity it returns false for a character not yet requested
        /// into the font texture.
        /// </summary>
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size = 0, FontStyle style = FontStyle.Normal)
        {
            size = size == 0 ? fontSize : size;
            info = new CharacterInfo { index = ch, size = size, style = style, advance = Advance(ch, size) };
            return true;
        }
    }

    /// <summary>PNG encoding and decoding (8-bit RGB/RGBA, no interlace) for Texture2D.</summary>
    internal static class Png
    {
        private static readonly uint[] crcTable = Enumerable.Range(0, 256).Select(n =>
        {
            uint c = (uint)n;
            for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
            return c;
        }).ToArray();

        private static uint Crc(byte[] data, int offset, int count)
        {
            uint c = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++) c = crcTable[(c ^ data[i]) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }

        private static void WriteBE(Stream s, uint v) { s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v); }

        private static void Chunk(Stream s, string type, byte[] data)
        {
            WriteBE(s, (uint)data.Length);
            var body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(body, 0, body.Length);
            WriteBE(s, Crc(body, 0, body.Length));
        }

        internal static byte[] Encode(Color32[] pixels, int width, int height, bool alpha)
        {
            int channels = alpha ? 4 : 3;
            var raw = new MemoryStream();
            var row = new byte[1 + width * channels];
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = height - 1; y >= 0; y--) // PNG rows run top-down; texture rows bottom-up
                {
                    for (int x = 0, i = 1; x < width; x++)
                    {
                        var p = pixels[y * width + x];
                        row[i++] = p.r; row[i++] = p.g; row[i++] = p.b;
                        if (alpha) row[i++] = p.a;
                    }
                    z.Write(row, 0, row.Length);
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new MemoryStream();
            WriteBE(ihdr, (uint)width); WriteBE(ihdr, (uint)height);
            ihdr.Write(new byte[] { 8, (byte)(alpha ? 6 : 2), 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", ihdr.ToArray());
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        internal static Color32[] Decode(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80) return null;
            int colorType = 0, pos = 8;
            var idat = new MemoryStream();
            while (pos + 8 <= data.Length)
            {
                int len = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
                string type = Encoding.ASCII.GetString(data, pos + 4, 4);
                if (type == "IHDR")
                {
                    width = (data[pos + 8] << 24) | (data[pos + 9] << 16) | (data[pos + 10] << 8) | data[pos + 11];
                    height = (data[pos + 12] << 24) | (data[pos + 13] << 16) | (data[pos + 14] << 8) | data[pos + 15];
                    if (data[pos + 16] != 8 || data[pos + 20] != 0) return null;
                    colorType = data[pos + 17];
                }
                else if (type == "IDAT") idat.Write(data, pos + 8, len);
                pos += 12 + len;
            }
            int channels = colorType == 6 ? 4 : colorType == 2 ? 3 : colorType == 4 ? 2 : 1;
            if (colorType == 3) return null;
            var raw = new MemoryStream();
            idat.Position = 0;
            using (var z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
            var bytes = raw.ToArray();
            int stride = width * channels;
            var prev = new byte[stride];
            var result = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                int filter = bytes[y * (stride + 1)];
                var line = new byte[stride];
                Array.Copy(bytes, y * (stride + 1) + 1, line, 0, stride);
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? line[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
                    int pr = a + b - c, pa = Math.Abs(pr - a), pb = Math.Abs(pr - b), pc = Math.Abs(pr - c);
                    int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
                    line[i] = (byte)(line[i] + add);
                }
                for (int x = 0; x < width; x++)
                {
                    int o = x * channels;
                    byte r = line[o], g = channels >= 3 ? line[o + 1] : r, bl = channels >= 3 ? line[o + 2] : r;
                    byte al = channels == 4 ? line[o + 3] : channels == 2 ? line[o + 1] : (byte)255;
                    result[(height - 1 - y) * width + x] = new Color32(r, g, bl, al);
                }
                prev = line;
            }
            return result;
        }
    }
}
