// Stand-in for the Unity engine, not the engine: logging, time, input, saved preferences, screen,
// quality, quitting, and the attributes src/ puts on its classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>
    /// Only two key names exist here, so any other name fails to parse; Unity's KeyCode has one for
    /// every key.
    /// </summary>
    public enum KeyCode { None, Escape }

    // A key or mouse press lasts one frame, its release the next; an axis holds until set again.
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        static readonly HashSet<int> buttonsDown = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>
        {
            ["Horizontal"] = 0, ["Vertical"] = 0, ["Mouse X"] = 0, ["Mouse Y"] = 0,
        };

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        /// <summary>
        /// An axis not in the table throws KeyNotFoundException here, whereas Unity throws
        /// ArgumentException for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes[axisName];

        public static void PressKey(KeyCode key) => keysDown.Add(key);

        public static void PressMouseButton(int button, Vector3 position)
        {
            buttonsDown.Add(button);
            mousePosition = position;
        }

        public static void SetAxis(string axisName, float value)
        {
            if (!axes.ContainsKey(axisName)) throw new ArgumentException($"Input Axis {axisName} is not set up");
            axes[axisName] = value;
        }

        internal static void NextFrame()
        {
            keysUp.Clear();
            keysUp.UnionWith(keysDown);
            keysDown.Clear();
            buttonsDown.Clear();
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    // Kept in one small file in the user's application-data folder, so progress survives a restart.
    public static class PlayerPrefs
    {
        static string FilePath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "tactics-game", "playerprefs.txt");

        static Dictionary<string, int> Read() => File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        static void Write(Dictionary<string, int> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            var values = Read();
            values[key] = value;
            Write(values);
        }

        public static void DeleteAll() => Write(new Dictionary<string, int>());
    }

    public struct Resolution
    {
        public int width, height;
    }

    // A display with a few resolutions and a current one.
    public static class Screen
    {
        public static Resolution[] resolutions => new[]
        {
            new Resolution { width = 1280, height = 720 },
            new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
        };

        public static Resolution currentResolution { get; private set; } = new Resolution { width = 1600, height = 900 };
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height };
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int level;

        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Quit only raises quitting, which the host's loop stops on; Unity ends the player instead
        /// and ignores Quit in the editor.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored here, so AddComponent adds nothing more; Unity adds the required
        /// component along with the script.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenu : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
        public int order { get; set; }
    }
}
