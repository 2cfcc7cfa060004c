// Stand-in for the engine's audio, animation, particle, navigation, video and profiler components as state that
// advances with the frame loop: nothing is heard or drawn, but play state, time and length behave as in the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }

    public sealed class AudioClip : Object
    {
        public int samples { get; private set; }

        public int channels { get; private set; }

        public int frequency { get; private set; }

        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        /// <summary>
        /// The stream argument is ignored here, and in Unity it decides whether the clip streams
        /// its audio data.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
    }

    public class AudioSource : Behaviour
    {
        private float m_StartedAt = -1f, m_PausedAt = -1f;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        private void Awake() { if (playOnAwake && clip != null) Play(); }

        /// <summary>Playing from Play until the clip's length has passed (for ever when looping), paused or stopped.</summary>
        public bool isPlaying
        {
            get
            {
                if (m_StartedAt < 0 || m_PausedAt >= 0 || clip == null || !isActiveAndEnabled) return false;
                if (!loop && Time.time - m_StartedAt >= clip.length / Mathf.Max(pitch, 1e-6f)) { m_StartedAt = -1; return false; }
                return true;
            }
        }

        public float time
        {
            get => m_StartedAt < 0 || clip == null ? 0f : ((m_PausedAt >= 0 ? m_PausedAt : Time.time) - m_StartedAt) * pitch % Mathf.Max(clip.length, 1e-6f);
            set { if (m_StartedAt >= 0) m_StartedAt = Time.time - value / pitch; }
        }

        public void Play()
        {
            if (clip == null) return;
            m_StartedAt = Time.time;
            m_PausedAt = -1;
            Debug.Log("[audio] " + name + " plays " + clip.name);
        }

        public void Stop() { m_StartedAt = -1; m_PausedAt = -1; }

        public void Pause() { if (m_StartedAt >= 0 && m_PausedAt < 0) m_PausedAt = Time.time; }

        public void UnPause()
        {
            if (m_PausedAt < 0) return;
            m_StartedAt += Time.time - m_PausedAt;
            m_PausedAt = -1;
        }
    }

    /// <summary>Animator parameters and triggers; each change is kept for the host to read.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) => m_Parameters[name] = value;

        public void SetFloat(string name, float value) => m_Parameters[name] = value;

        public float GetFloat(string name) => m_Parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;

        /// <summary>
        /// A trigger set here stays set until ResetTrigger is called, unlike Unity, where a
        /// transition that uses the trigger also clears it.
        /// </summary>
        public void SetTrigger(string name) => m_Parameters[name] = "trigger";

        public void ResetTrigger(string name) => m_Parameters.Remove(name);

        /// <summary>A bool's value, or whether a trigger is set and not yet reset.</summary>
        public bool GetBool(string name) => m_Parameters.TryGetValue(name, out var v) && (v is bool b ? b : v as string == "trigger");

        /// <summary>The parameters set so far, as a controller would declare them.</summary>
        public AnimatorControllerParameter[] parameters => m_Parameters.Where(p => !p.Key.StartsWith("state:")).Select(p => new AnimatorControllerParameter
        {
            name = p.Key,
            type = p.Value is bool ? AnimatorControllerParameterType.Bool : p.Value is float ? AnimatorControllerParameterType.Float : AnimatorControllerParameterType.Trigger
        }).ToArray();

        public void Play(string stateName) => m_Parameters["state:" + stateName] = Time.time;
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    public class ParticleSystem : Component
    {
        private bool m_Playing;

        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float constant) { constantMin = constantMax = constant; }
            public MinMaxCurve(float min, float max) { constantMin = min; constantMax = max; }
            public float constant { get => constantMax; set => constantMin = constantMax = value; }
        }

        /// <summary>A view on the particle system's settings, as the engine's module structs are.</summary>
        public struct MainModule
        {
            internal ParticleSystem m_System;
            public MinMaxCurve startSize { get => m_System.m_StartSize; set => m_System.m_StartSize = value; }
            public bool loop { get => m_System.m_Loop; set => m_System.m_Loop = value; }
        }

        internal MinMaxCurve m_StartSize = new MinMaxCurve(1f);
        internal bool m_Loop = true;

        public MainModule main => new MainModule { m_System = this };

        public bool isPlaying => m_Playing && gameObject.activeInHierarchy;

        public bool isStopped => !m_Playing;

        public void Play() => m_Playing = true;

        public void Stop() => m_Playing = false;

        /// <summary>
        /// Pause here turns the system off just as Stop does, so isStopped becomes true, whereas in
        /// Unity a paused system reports isPaused and is not stopped.
        /// </summary>
        public void Pause() => m_Playing = false;

        /// <summary>
        /// Clear does nothing here, since no particles exist, and in Unity it removes all live
        /// particles.
        /// </summary>
        public void Clear() { }
    }

    public class AssetBundle : Object
    {
        private static readonly Dictionary<string, AssetBundle> built = new Dictionary<string, AssetBundle>();
        internal Object[] m_Assets = new Object[0];

        /// <summary>For the host: a bundle holding the given assets under its file name, as a built bundle file would.</summary>
        public static AssetBundle Create(string fileName, params Object[] assets) => built[fileName] = new AssetBundle { name = fileName, m_Assets = assets };

        internal static AssetBundle Find(string fileName) => built.TryGetValue(fileName, out var b) ? b : null;

        public T[] LoadAllAssets<T>() where T : Object => m_Assets.OfType<T>().ToArray();

        /// <summary>
        /// Unload does nothing here and the bundle stays findable by its file name, whereas in
        /// Unity it frees the bundle and, when given true, also destroys the objects loaded from
        /// it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Moves straight toward its destination at its speed each frame (no navigation mesh).</summary>
    public class NavMeshAgent : Behaviour
    {
        private Vector3 m_Destination;
        private bool m_HasPath;

        public float speed { get; set; } = 3.5f;

        public float stoppingDistance { get; set; }

        public bool isStopped { get; set; }

        public Vector3 velocity { get; private set; }

        public Vector3 destination { get => m_Destination; set => SetDestination(value); }

        public float remainingDistance => m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f;

        /// <summary>
        /// The target is always accepted and true is returned without any navigation mesh check,
        /// unlike Unity, where this returns false when the destination cannot be requested.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        private void Update()
        {
            velocity = Vector3.zero;
            if (!m_HasPath || isStopped) return;
            var to = m_Destination - transform.position;
            if (to.magnitude <= stoppingDistance) return;
            var step = Vector3.MoveTowards(transform.position, m_Destination, speed * Time.deltaTime);
            velocity = Time.deltaTime > 0 ? (step - transform.position) / Time.deltaTime : Vector3.zero;
            transform.position = step;
            var flat = new Vector3(to.x, 0, to.z);
            if (flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length { get; set; }
    }

    /// <summary>Plays a clip or file for its length (an mp4's length is read from its header) and then reports the end.</summary>
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        private float m_StartedAt = -1;

        public string url { get; set; }

        public VideoClip clip { get; set; }

        public bool isLooping { get; set; }

        public bool playOnAwake { get; set; } = true;

        public event EventHandler loopPointReached;

        public bool isPlaying => m_StartedAt >= 0;

        public double length => clip != null ? clip.length : Mp4Duration(url);

        public double time => isPlaying ? Time.time - m_StartedAt : 0;

        public void Play()
        {
            m_StartedAt = Time.time;
            Debug.Log("[video] " + name + " plays " + (clip != null ? clip.name : url));
        }

        public void Stop() => m_StartedAt = -1;

        private void Update()
        {
            if (!isPlaying || time < length) return;
            if (isLooping) m_StartedAt = Time.time; else m_StartedAt = -1;
            loopPointReached?.Invoke(this);
        }

        /// <summary>The duration from an mp4's movie header box; 0 for a missing or unreadable file.</summary>
        internal static double Mp4Duration(string path)
        {
            try
            {
                var bytes = File.ReadAllBytes(UnityEngine.Networking.UnityWebRequest.LocalPath(path) ?? path);
                for (int i = 4; i + 24 < bytes.Length; i++)
                {
                    if (bytes[i] != 'm' || bytes[i + 1] != 'v' || bytes[i + 2] != 'h' || bytes[i + 3] != 'd') continue;
                    int o = i + 4 + (bytes[i + 4] == 1 ? 20 : 12);
                    Func<int, long> be = n => { long v = 0; for (int k = 0; k < n; k++) v = (v << 8) | bytes[o + k]; return v; };
                    long scale = be(4);
                    o += 4;
                    long duration = be(bytes[i + 4] == 1 ? 8 : 4);
                    return scale > 0 ? (double)duration / scale : 0;
                }
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            return 0;
        }
    }
}

namespace UnityEngine.Profiling
{
    /// <summary>The namespace the project's files import; none of its members is called.</summary>
    public static class Profiler { }
}
