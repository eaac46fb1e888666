// Stand-in for the Unity engine: rendering, sound, UI, scenes, analytics, VR and saved settings.
// Nothing is drawn; sounds, analytics events, VR on/off and scene loads are printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the Unity services the game uses, keeping state in memory and printing effects
    /// instead of drawing, saving or loading.
    /// </summary>
    public class Texture2D : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material
    {
        public Color color = Color.white;
        private readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();

        public void SetTexture(string name, Texture2D value)
        {
            textures[name] = value;
        }

        public Texture2D GetTexture(string name)
        {
            return textures.GetValueOrDefault(name);
        }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// Here and in GetString, a key stored as the other type throws an invalid cast, whereas
        /// Unity's getters return the default value.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object value) ? (int)value : defaultValue;

        public static void SetInt(string key, int value) => values[key] = value;

        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object value) ? (string)value : defaultValue;

        public static void SetString(string key, string value) => values[key] = value;

        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        // Editor drawing.
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
        {
        }
    }

    // Editor drawing.
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;

        // Drawing: fading is not shown.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>
    /// Records and prints the scene asked for; no scene content is loaded.
    /// </summary>
    public static class SceneManager
    {
        private static Scene active;

        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("scene: " + sceneName);
            // The scene becomes active at once here, while Unity completes a LoadScene only in the
            // next frame.
            active.name = sceneName;
        }

        public static Scene GetActiveScene() => active;
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>
    /// The analytics service: events are printed, not sent.
    /// </summary>
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("analytics: " + customEventName + " " + string.Join(" ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}

namespace UnityEngine.XR
{
    /// <summary>
    /// The VR device: loading it and turning VR on or off are printed.
    /// </summary>
    public static class XRSettings
    {
        private static bool on;

        public static string loadedDeviceName { get; private set; } = "";

        public static bool enabled
        {
            get => on;
            set
            {
                on = value;
                Console.WriteLine("VR " + (on ? "on: " + loadedDeviceName : "off"));
            }
        }

        public static void LoadDeviceByName(string deviceName) => loadedDeviceName = deviceName;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke() => listeners.ForEach(l => l());
    }
}
