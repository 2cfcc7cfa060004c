// Stand-in for UnityEngine.Networking (UnityWebRequest and its handlers over .NET's HttpClient and file:// URLs),
// WWW and JsonUtility (reading JSON with System.Text.Json into the fields the engine serializes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine.Networking
{
    public interface IMultipartFormSection
    {
        string sectionName { get; }
        byte[] sectionData { get; }
        string fileName { get; }
        string contentType { get; }
    }

    public class MultipartFormDataSection : IMultipartFormSection
    {
        private readonly byte[] m_Data;
        public MultipartFormDataSection(string name, string data) { sectionName = name; m_Data = Encoding.UTF8.GetBytes(data ?? ""); }
        public MultipartFormDataSection(string data) : this(null, data) { }
        public string sectionName { get; }
        public byte[] sectionData => m_Data;
        public string fileName => null;
        public string contentType => "text/plain; charset=utf-8";
    }

    public class MultipartFormFileSection : IMultipartFormSection
    {
        private readonly byte[] m_Data;
        public MultipartFormFileSection(string name, byte[] data, string fileName, string contentType)
        {
            sectionName = name ?? "file"; m_Data = data; this.fileName = fileName ?? "file.dat"; this.contentType = contentType ?? "application/octet-stream";
        }
        public MultipartFormFileSection(string fileName, byte[] data) : this(null, data, fileName, null) { }
        public MultipartFormFileSection(byte[] data) : this(null, data, null, null) { }
        public string sectionName { get; }
        public byte[] sectionData => m_Data;
        public string fileName { get; }
        public string contentType { get; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;
        public virtual byte[] data => m_Data;
        public virtual string text => m_Data == null ? "" : Encoding.UTF8.GetString(m_Data);
        public bool isDone { get; internal set; }
        /// <summary>Takes the received body once the request completed; runs on the main thread.</summary>
        internal virtual void Receive(byte[] body) { m_Data = body; }
        /// <summary>
        /// Disposing does nothing in this stub; in Unity it releases the handler's native
        /// resources.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        private readonly string m_Path;
        public DownloadHandlerFile(string path) { m_Path = path; }
        internal override void Receive(byte[] body)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_Path)));
            File.WriteAllBytes(m_Path, body);
        }
        public override string text => throw new NotSupportedException("Raw data access is not supported");
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D m_Texture;
        public DownloadHandlerTexture() { }
        /// <summary>
        /// The readable flag is ignored in this stub; in Unity it decides whether the texture's
        /// pixels can be read from script.
        /// </summary>
        public DownloadHandlerTexture(bool readable) { }
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null && m_Data != null)
                {
                    var t = new Texture2D(2, 2);
                    if (t.LoadImage(m_Data)) m_Texture = t;
                }
                return m_Texture;
            }
        }
        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.texture;
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        private readonly string m_Url;
        private readonly AudioType m_Type;
        public DownloadHandlerAudioClip(string url, AudioType audioType) { m_Url = url; m_Type = audioType; }
        public AudioClip audioClip => m_Data == null ? null : AudioDecoder.Decode(Path.GetFileNameWithoutExtension(Uri.UnescapeDataString(m_Url ?? "")), m_Data, m_Type);
        public static AudioClip GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerAudioClip)?.audioClip;
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        private readonly string m_Url;
        /// <summary>
        /// The CRC is ignored here; Unity compares a nonzero CRC with the checksum of the
        /// downloaded bundle and does not load the bundle on a mismatch.
        /// </summary>
        public DownloadHandlerAssetBundle(string url, uint crc) { m_Url = url; }
        /// <summary>A bundle the host built under the file's name (the engine's bundle format is not read).</summary>
        public AssetBundle assetBundle => m_Data == null ? null : AssetBundle.Find(Path.GetFileName(Uri.UnescapeDataString(m_Url ?? "")));
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data => m_Data;
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { m_Data = data; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone { get => webRequest.isDone; internal set { } }
        /// <summary>
        /// Progress only jumps from 0 to 1 in this stub, while Unity reports the fraction
        /// transferred so far.
        /// </summary>
        public override float progress { get => webRequest.isDone ? 1f : 0f; internal set { } }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbPUT = "PUT";
        private static readonly HttpClient client = new HttpClient();
        private Task<Tuple<long, byte[], string>> m_Task;
        private bool m_Done;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        /// <summary>
        /// A timeout of 0 gives a 100-second limit in this stub, because Transfer falls back to
        /// 100000 ms, while in Unity 0 means no timeout at all.
        /// </summary>
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => responseCode >= 400;
        /// <summary>
        /// Only 0 or 1 here; Unity gives the fraction of the body received so far.
        /// </summary>
        public float downloadProgress => isDone ? 1f : 0f;

        /// <summary>Done once the transfer finished; results are applied on the main thread when this is first seen true.</summary>
        public bool isDone
        {
            get
            {
                if (m_Done) return true;
                if (m_Task == null || !m_Task.IsCompleted) return false;
                var r = m_Task.Result;
                m_Done = true;
                responseCode = r.Item1;
                if (r.Item3 != null) { isNetworkError = true; error = r.Item3; }
                else if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + ((System.Net.HttpStatusCode)responseCode);
                if (r.Item2 != null && downloadHandler != null && !isNetworkError)
                {
                    try { downloadHandler.Receive(r.Item2); }
                    catch (IOException e) { isNetworkError = true; error = e.Message; }
                }
                if (downloadHandler != null) downloadHandler.isDone = true;
                return true;
            }
        }


        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET) { downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Post(string uri, List<IMultipartFormSection> multipartFormSections)
        {
            var boundary = "----" + Guid.NewGuid().ToString("N").Substring(0, 24);
            var body = new MemoryStream();
            Action<string> write = s => { var b = Encoding.UTF8.GetBytes(s); body.Write(b, 0, b.Length); };
            foreach (var section in multipartFormSections)
            {
                write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + section.sectionName + "\"");
                if (section.fileName != null) write("; filename=\"" + section.fileName + "\"");
                write("\r\nContent-Type: " + section.contentType + "\r\n\r\n");
                body.Write(section.sectionData, 0, section.sectionData.Length);
                write("\r\n");
            }
            write("--" + boundary + "--\r\n");
            return new UnityWebRequest(uri, kHttpVerbPOST)
            {
                downloadHandler = new DownloadHandlerBuffer(),
                uploadHandler = new UploadHandlerRaw(body.ToArray()) { contentType = "multipart/form-data; boundary=" + boundary }
            };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Task != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            m_Task = Transfer();
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }

        internal static string LocalPath(string url)
        {
            // However many slashes follow the scheme, the path is rooted at this machine's root.
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return "/" + Uri.UnescapeDataString(url.Substring(7)).TrimStart('/');
            return Path.IsPathRooted(url) && !url.Contains("://") ? url : null;
        }

        private async Task<Tuple<long, byte[], string>> Transfer()
        {
            if (string.IsNullOrEmpty(url)) return Tuple.Create(0L, (byte[])null, "Malformed URL");
            var path = LocalPath(url);
            if (path != null)
            {
                try { return Tuple.Create(200L, await File.ReadAllBytesAsync(path), (string)null); }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) { return Tuple.Create(0L, (byte[])null, "Cannot connect to destination host"); }
            }
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                return Tuple.Create(0L, (byte[])null, "Malformed URL");
            try
            {
                var message = new HttpRequestMessage(new HttpMethod(method), uri);
                if (uploadHandler != null && uploadHandler.m_Data != null)
                {
                    message.Content = new ByteArrayContent(uploadHandler.m_Data);
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
                }
                using (var cts = new System.Threading.CancellationTokenSource(timeout > 0 ? timeout * 1000 : 100000))
                using (var response = await client.SendAsync(message, cts.Token))
                    return Tuple.Create((long)response.StatusCode, await response.Content.ReadAsByteArrayAsync(), (string)null);
            }
            catch (TaskCanceledException) { return Tuple.Create(0L, (byte[])null, "Request timeout"); }
            catch (HttpRequestException) { return Tuple.Create(0L, (byte[])null, "Cannot connect to destination host"); }
        }

        /// <summary>
        /// Disposing does nothing here; in Unity it aborts a transfer still under way and frees the
        /// request and, by default, its handlers.
        /// </summary>
        public void Dispose() { }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
            => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET) { downloadHandler = new DownloadHandlerAudioClip(uri, audioType) };
    }

    /// <summary>Reads an audio file's format and length (WAV header; Ogg Vorbis identification header and last granule).</summary>
    internal static class AudioDecoder
    {
        /// <summary>
        /// The AudioType argument is not used: the format is told only by a RIFF or OggS header,
        /// whereas Unity takes the given type as the encoding of the downloaded clip.
        /// </summary>
        internal static AudioClip Decode(string name, byte[] data, AudioType type)
        {
            if (data.Length >= 44 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF")
            {
                int channels = BitConverter.ToInt16(data, 22), rate = BitConverter.ToInt32(data, 24), bits = BitConverter.ToInt16(data, 34);
                for (int p = 12; p + 8 <= data.Length; p += 8 + BitConverter.ToInt32(data, p + 4))
                    if (Encoding.ASCII.GetString(data, p, 4) == "data")
                        return AudioClip.Create(name, BitConverter.ToInt32(data, p + 4) / Math.Max(1, channels * bits / 8), channels, rate, false);
            }
            if (data.Length >= 58 && Encoding.ASCII.GetString(data, 0, 4) == "OggS" && Encoding.ASCII.GetString(data, 29, 6) == "vorbis")
            {
                int channels = data[39], rate = BitConverter.ToInt32(data, 40);
                long granule = 0;
                for (int p = data.Length - 27; p >= 0; p--)
                    if (data[p] == 'O' && data[p + 1] == 'g' && data[p + 2] == 'g' && data[p + 3] == 'S') { granule = BitConverter.ToInt64(data, p + 6); break; }
                return AudioClip.Create(name, (int)Math.Max(0, granule), channels, rate, false);
            }
            Debug.LogError("Error: Cannot create FMOD::Sound instance for clip \"" + name + "\" (FMOD error: Unsupported file or audio format. )");
            return null;
        }
    }
}

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest m_Request;

        public WWW(string url)
        {
            m_Request = UnityWebRequest.Get(url);
            m_Request.SendWebRequest();
        }

        public override bool keepWaiting => !m_Request.isDone;

        public bool isDone => m_Request.isDone;

        public string url => m_Request.url;

        public string error => isDone ? m_Request.error : null;

        public byte[] bytes => isDone && m_Request.downloadHandler.data != null ? m_Request.downloadHandler.data : new byte[0];

        public string text => isDone ? m_Request.downloadHandler.text : "";

        public void Dispose() => m_Request.Dispose();
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var obj = Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                Fill(doc.RootElement, objectToOverwrite);
            }
        }

        private static void Fill(JsonElement e, object target)
        {
            foreach (var f in Serializer.SerializedFields(target.GetType()))
                if (Serializer.IsSerializableType(f.FieldType) && e.TryGetProperty(f.Name, out var v))
                    f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
        }

        private static object Read(JsonElement v, Type type, object existing)
        {
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Null ? null : v.GetRawText();
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (type.IsEnum) return Enum.ToObject(type, v.ValueKind == JsonValueKind.Number ? v.GetInt64() : 0);
            if (type.IsPrimitive) return v.ValueKind == JsonValueKind.Number ? Convert.ChangeType(v.GetDouble(), type) : Activator.CreateInstance(type);
            if (typeof(Object).IsAssignableFrom(type)) return existing;
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().Select(i => Read(i, elementType, null)).ToList() : new List<object>();
                if (type.IsArray)
                {
                    var arr = Array.CreateInstance(elementType, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (var i in items) list.Add(i);
                return list;
            }
            var obj = existing ?? Activator.CreateInstance(type, true);
            if (v.ValueKind == JsonValueKind.Object) Fill(v, obj);
            return obj;
        }
    }
}
