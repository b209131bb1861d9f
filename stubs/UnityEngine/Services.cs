// Stands in for the Unity engine: saved data, sound, logging, the application, UI and scenes. What
// would be heard is listed in AudioSource.heard; what would be drawn is left to the host to print.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// Whole numbers by key, written to a file at each change once the host names one.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        private static string file;

        public static void UseFile(string path)
        {
            file = path;
            if (File.Exists(path))
            {
                foreach (string[] kv in File.ReadAllLines(path).Select(l => l.Split('\t')))
                {
                    values[kv[0]] = int.Parse(kv[1]);
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            if (file != null)
            {
                File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + kv.Value));
            }
        }

        public static void DeleteAll() => values.Clear();
    }

    public class AudioClip : Object
    {
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// The names of the clips heard, in order, until the host takes them.
        /// </summary>
        public static readonly List<string> heard = new List<string>();
        public float volume = 1f;
        public AudioClip clip;
        public bool loop;

        public void Play() => PlayOneShot(clip);

        public void PlayOneShot(AudioClip sound, float volumeScale = 1f)
        {
            if (sound != null && AudioListener.volume > 0f && volume * volumeScale > 0f)
            {
                heard.Add(sound.name);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
    }

    public static class Application
    {
        public static bool quitting;

        public static void Quit()
        {
            quitting = true;
            Console.WriteLine("application quits");
        }

        public static void OpenURL(string url) => Console.WriteLine("opens " + url);
    }

    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Scrollbar : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        /// <summary>
        /// Set by the host while the pointer is over a UI element.
        /// </summary>
        public static bool pointerOverUI;

        private void Awake() => current = this;

        public bool IsPointerOverGameObject(int pointerId) => pointerOverUI;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>
    /// A scene asked for is built from the host's list by build index at the end of the frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}

namespace UnityEngine.SocialPlatforms
{
    // Trial names this namespace and uses nothing in it.
    internal class Empty
    {
    }
}
