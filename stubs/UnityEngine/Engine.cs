// Stand-in for the rest of the Unity engine that the game's scripts call: time, input, saved
// prefs, randomness, screen and camera, assets, sound, animation, language and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime { get; internal set; }

        /// <summary>
        /// Scaled seconds since the host was reset.
        /// </summary>
        public static float time
        {
            get { return (float)Host.Now; }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        internal static KeyCode Down;

        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && key == Down;
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> _ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue)
        {
            return _ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            _ints[key] = value;
        }

        public static void DeleteAll()
        {
            _ints.Clear();
        }
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        public static float value
        {
            get { return (float)_random.NextDouble(); }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, unlike Unity, which reports the real screen or window
        /// size.
        /// </summary>
        public static int width
        {
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Any Camera found counts here, unlike Unity, which returns the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return Object.FindObjectOfType<Camera>(); }
        }
    }

    /// <summary>
    /// A blank placeholder: a name and a size, no pixels.
    /// </summary>
    public class Sprite : Object
    {
        public Rect rect;

        public Sprite(string name, Vector2 size)
        {
            this.name = name;
            rect.size = size;
        }
    }

    public class Animator : Component
    {
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        /// <summary>
        /// Only prints the clip's name in this stub, while Unity plays the sound.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("Sound: " + clip.name);
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/path.* from the program's folder; null when there is no such file.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
            if (files.Length == 0)
            {
                return null;
            }
            // This stub makes only TextAssets, so any other T gives null, while Unity loads assets
            // of any type from the build's Resources folders.
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(files[0]) } as T;
        }
    }

    public enum SystemLanguage
    {
        English,
        French,
        German,
        Russian,
        Spanish
    }

    public static class Application
    {
        /// <summary>
        /// The language of the current UI culture, English when no member fits.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                string language = culture.IsNeutralCulture ? culture.EnglishName : culture.Parent.EnglishName;
                return Enum.TryParse(language, out SystemLanguage found) ? found : SystemLanguage.English;
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
