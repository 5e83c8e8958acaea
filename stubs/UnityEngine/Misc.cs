// Stand-in for the Unity engine: Resources, PlayerPrefs, Application, Debug, Screen, Camera, sound, sprites, textures and Animator.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>An asset the host added, else a TextAsset from Resources/&lt;path&gt;.json or .txt in the output folder.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (assets.TryGetValue(path, out var a)) return systemTypeInstance.IsInstanceOfType(a) ? a : null;
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
            foreach (var ext in new[] { ".json", ".txt" })
            {
                var f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>Kept in PlayerPrefs.json in Application.persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, object> P
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                    {
                        prefs[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
                    }
                }
                return prefs;
            }
        }

        internal static void Reset() => prefs = null;

        static void Set(string key, object value)
        {
            P[key] = value;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(P));
        }

        public static int GetInt(string key, int defaultValue) => P.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key, string defaultValue) => P.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
        French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian,
        Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
        Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        public delegate void LowMemoryCallback();
        /// <summary>
        /// This event is never raised by this class, unlike Unity, which fires it when the system
        /// reports low memory.
        /// </summary>
        public static event LowMemoryCallback lowMemory;
        public static bool runInBackground { get; set; }
        /// <summary>
        /// This is a "save" folder under the current working directory, unlike Unity, which uses a
        /// per-user, per-application location.
        /// </summary>
        public static string persistentDataPath => Path.Combine(Directory.GetCurrentDirectory(), "save");
        /// <summary>
        /// Nothing is opened; the URL is only logged, unlike Unity, which hands it to the system.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        /// <summary>From the UI culture's language; invariant or unknown gives English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var c = CultureInfo.CurrentUICulture;
                try
                {
                    if (c.Name != "" && Enum.TryParse(CultureInfo.GetCultureInfo(c.TwoLetterISOLanguageName).EnglishName.Split(' ')[0], out SystemLanguage l)
                        && l != SystemLanguage.Unknown) return l;
                }
                catch (CultureNotFoundException) { }
                return SystemLanguage.English;
            }
        }

        internal static void Reset()
        {
            lowMemory = null;
            runInBackground = false;
        }
    }

    /// <summary>One line on stdout each; errors as "ERROR: ", exceptions as "EXCEPTION: Type: message".</summary>
    public static class Debug
    {
        public static void Log(object message) => Write("", message?.ToString() ?? "Null");
        public static void LogError(object message) => Write("ERROR: ", message?.ToString() ?? "Null");
        public static void LogException(Exception exception) => Write("EXCEPTION: ", exception.GetType().Name + ": " + exception.Message);

        static void Write(string prefix, string message)
        {
            Console.WriteLine(prefix + message);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1080 by 1920, whatever the display, unlike Unity, which
        /// reports the real resolution.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; } = -2;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public RenderTexture targetTexture;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The active, enabled camera on an object tagged MainCamera.</summary>
        public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>For an orthographic camera; z is the distance along the camera's forward.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation * new Vector3(
            (position.x / Screen.width * 2 - 1) * orthographicSize * aspect, (position.y / Screen.height * 2 - 1) * orthographicSize, position.z);

        /// <summary>
        /// The body is empty, so nothing is drawn, unlike Unity, which renders the camera's view.
        /// </summary>
        public void Render() { }
    }

    public class RenderTexture : Object
    {
        public static RenderTexture active;
        /// <summary>
        /// Width, height and depth are ignored.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { }
    }

    public enum TextureFormat { RGB24 = 3 }

    public class Texture2D : Object
    {
        readonly int w, h;
        readonly byte[] pixels;

        /// <summary>
        /// The format and mipChain arguments are ignored, and every texture holds three bytes per
        /// pixel.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            w = width;
            h = height;
            pixels = new byte[w * h * 3];
        }

        /// <summary>Nothing is drawn here: the pixels read stay black.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            using var s = new MemoryStream();
            new ImageWriter().WritePng(pixels, w, h, ColorComponents.RedGreenBlue, s);
            return s.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Component
    {
        public float time = 5;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Play and Stop have empty bodies, so no particles are emitted, unlike Unity.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        [NonSerialized] bool playing;
        /// <summary>
        /// No sound is produced, and isPlaying stays true after the clip's length has passed,
        /// unlike Unity, where a non-looping source stops when its clip ends.
        /// </summary>
        public bool isPlaying => playing && enabled && gameObject.activeInHierarchy;
        public void Play() => playing = clip != null && enabled && gameObject.activeInHierarchy;
    }

    /// <summary>Stand-in only: a state of an Animator's controller, selected when its int parameter equals value.</summary>
    public class AnimatorState
    {
        public string name;
        public string parameter;
        public int value;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        /// <summary>The controller: the first state is the entry.</summary>
        public List<AnimatorState> states = new List<AnimatorState>();
        [NonSerialized] Dictionary<string, int> ints = new Dictionary<string, int>();
        [NonSerialized] AnimatorState current;

        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;

        /// <summary>Back to the entry state, entered on the next evaluation.</summary>
        public void Rebind()
        {
            if (current != null) Notify(current, 2);
            current = null;
        }

        bool Selected(AnimatorState s) => s.parameter != null && GetInteger(s.parameter) == s.value;

        internal void Evaluate()
        {
            if (states.Count == 0) return;
            if (current == null) Notify(current = states[0], 0);
            else if (!Selected(current) && states.FirstOrDefault(Selected) is AnimatorState next)
            {
                Notify(current, 2);
                Notify(current = next, 0);
            }
            if (current != null) Notify(current, 1);
        }

        void Notify(AnimatorState s, int kind)
        {
            foreach (var b in s.behaviours.ToList())
            {
                try
                {
                    // Behaviours get a default AnimatorStateInfo and layer 0, unlike Unity, which
                    // passes the real state info and layer.
                    if (kind == 0) b.OnStateEnter(this, default, 0);
                    else if (kind == 1) b.OnStateUpdate(this, default, 0);
                    else b.OnStateExit(this, default, 0);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
