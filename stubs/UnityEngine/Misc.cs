// Stand-in for the rest of UnityEngine the game calls: Debug, Application, Input, Camera,
// Animation, ParticleSystem, audio, renderers and materials (no sound, no pixels), settings,
// WWW (no network here), Android bridge types (never reached off Android) and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogException(Exception e) { Write(LogType.Exception, e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
        /// <summary>
        /// Draws nothing here, whereas Unity draws the line in the Scene view for the given
        /// duration.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.logMessageReceived?.Invoke(text, "", type);
        }
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, Android, IPhonePlayer }

    public enum SystemLanguage { English, Russian, Unknown }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static LogCallback logMessageReceived;

        public static RuntimePlatform platform
        {
            // Never reports Android or IPhonePlayer here: any OS other than Windows or macOS reads
            // as LinuxPlayer, so code behind mobile platform checks does not run.
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ru": return SystemLanguage.Russian;
                    // "iv" is the invariant culture's name, so a machine with no UI language reads
                    // as English; every language other than Russian and English gives Unknown.
                    case "en": case "iv": return SystemLanguage.English;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// Only logs the URL here, whereas Unity opens it in the browser or a registered handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed constants, unlike Unity, whose Screen.width and height follow the real
        /// window; the Camera math below always projects onto this 1920 by 1080 frame.
        /// </summary>
        public const int width = 1920, height = 1080;
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000f;
        public float fieldOfView = 60f;

        /// <summary>A pinhole camera on the fixed screen size, looking along its forward.</summary>
        public Ray ScreenPointToRay(Vector3 screen)
        {
            float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            Vector3 local = new Vector3(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f, f);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            float f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            if (Mathf.Abs(local.z) < 1e-6f) local.z = 1e-6f;
            return new Vector3(Screen.width / 2f + local.x * f / local.z, Screen.height / 2f + local.y * f / local.z, local.z);
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    /// <summary>Named clips with lengths; playing one records it, no curves are applied.</summary>
    public class Animation : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        public string playing;
        float endsAt;
        readonly Queue<string> queued = new Queue<string>();

        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            clips.Add(clip);
        }

        public AnimationClip GetClip(string clipName) { return clips.Find(c => c.name == clipName); }

        public bool Play()
        {
            return clips.Count > 0 && Play(clips[0].name);
        }

        public bool Play(string clipName)
        {
            AnimationClip clip = GetClip(clipName);
            if (clip == null)
            {
                Debug.LogWarning("The animation state " + clipName + " could not be played because it couldn't be found!");
                return false;
            }
            queued.Clear();
            playing = clipName;
            endsAt = Time.time + clip.length;
            return true;
        }

        public void PlayQueued(string clipName)
        {
            Advance();
            if (playing == null) Play(clipName);
            else queued.Enqueue(clipName);
        }

        void Advance()
        {
            while (playing != null && Time.time >= endsAt)
            {
                playing = null;
                if (queued.Count > 0)
                {
                    string next = queued.Dequeue();
                    AnimationClip clip = GetClip(next);
                    if (clip != null) { playing = next; endsAt += clip.length; }
                }
            }
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        float startedAt = float.NegativeInfinity;
        public void Play() { startedAt = Time.time; }
        /// <summary>
        /// Ignores withChildren and counts only duration seconds from Play, and is false before any
        /// Play; Unity also stays alive until the emitted particles have died.
        /// </summary>
        public bool IsAlive(bool withChildren = true) { return Time.time < startedAt + duration; }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, since no clip ever plays; Unity clears it
        /// when the clip finishes.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Vector2 mainTextureOffset;

        public void SetFloat(string property, float value) { floats[property] = value; }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class TrailRenderer : Renderer
    {
        public int positionCount { get; private set; }
        public void Clear() { positionCount = 0; }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) { level = index; }
    }

    /// <summary>No network here: every request finishes at once with an error and empty text.</summary>
    public class WWW : IDisposable
    {
        public readonly string url;
        public WWW(string url) { this.url = url; }
        public bool isDone { get { return true; } }
        public string text { get { return ""; } }
        public string error { get { return "Cannot resolve destination host"; } }
        public void Dispose() { }
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { throw new NotSupportedException("Android only"); }
        public T Call<T>(string methodName, params object[] args) { throw new NotSupportedException("Android only"); }
        public T GetStatic<T>(string fieldName) { throw new NotSupportedException("Android only"); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
