// Stand-in for the Unity engine: time, input, application, log, PlayerPrefs, Resources, assets,
// audio, camera and canvas.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        LinuxPlayer,
        WindowsPlayer,
        OSXPlayer,
        IPhonePlayer,
        Android
    }

    public enum SystemLanguage
    {
        English
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = frameCount = 0;
            timeScale = 1f;
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool mouseDown;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        /// <summary>A key or click lasts one frame; an axis is held until set again.</summary>
        internal static void Clear(bool axesToo)
        {
            keys.Clear();
            if (axesToo) axes.Clear();
            mouseDown = false;
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; internal set; }

        public static SystemLanguage systemLanguage
        {
            // This stub always gives English, unlike Unity, which reports the device's language,
            // so XLocalization looks only for Localization_English.
            get { return SystemLanguage.English; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static void Quit()
        {
            Debug.Log("[Application] Quit");
            // Unity ends the player on Quit. This stub only logs and sets
            // EngineHost.QuitRequested, so the calling code keeps running.
            EngineHost.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("[Application] Open " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 800 by 600 here, while Unity takes the screen size from the window or
        /// device.
        /// </summary>
        public const int width = 800;
        public const int height = 600;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            LogWarning(string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>Kept in PlayerPrefs.txt in the working folder, read at Begin and written by Save.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FileName)) return;
            foreach (string line in File.ReadAllLines(FileName))
            {
                int i = line.IndexOf('=');
                if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n");
            }
        }

        public static void Save()
        {
            File.WriteAllLines(FileName, values.Select(p => p.Key + "=" + p.Value.Replace("\n", "\\n")));
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            // A value stored with SetString that reads as a whole number comes back here too,
            // unlike Unity, which gives the default for a key saved as another type.
            return values.ContainsKey(key) && int.TryParse(values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.ContainsKey(key) ? values[key] : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }
    }

    public static class Resources
    {
        /// <summary>A registered asset, else a TextAsset of the file of that name in the game's Resources folder.</summary>
        public static Object Load(string path)
        {
            Object asset = EngineHost.Asset(path);
            if (asset != null) return asset;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
            return asset as T;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        float playingUntil = -1f;

        /// <summary>True for the clip's length after Play.</summary>
        public bool isPlaying
        {
            get { return clip != null && Time.unscaledTime < playingUntil; }
        }

        public void Play()
        {
            playingUntil = clip == null ? -1f : Time.unscaledTime + clip.length;
            Debug.Log("[Audio] " + name + " plays " + (clip == null ? "nothing" : clip.name));
        }

        public void Stop()
        {
            playingUntil = -1f;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            // Unity gives the enabled camera tagged MainCamera. This stub gives the first Camera
            // that FindObjectOfType returns, whatever its tag.
            get { return (Camera)Object.FindObjectOfType(typeof(Camera)); }
        }

        /// <summary>Screen (0,0) is the bottom left; the ray goes through that point of the view.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float x = (2 * pos.x / Screen.width - 1) * tan * Screen.width / Screen.height;
            float y = (2 * pos.y / Screen.height - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Stand-in for the Unity engine: the scripts name this namespace and call nothing in it.</summary>
    public static class SceneManager
    {
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    /// <summary>Stand-in for Unity's standard assets: axes that the host sets for one frame.</summary>
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name)
        {
            float v;
            return UnityEngine.Input.axes.TryGetValue(name, out v) ? v : 0f;
        }
    }
}
