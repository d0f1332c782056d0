// Stand-in for the Unity engine: time, input, application, resources and logging. No part of the game.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public const float step = 1f / 50f;
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        internal static bool inFixedUpdate;
        public static float deltaTime { get { return inFixedUpdate ? step : step * timeScale; } }
    }

    public enum KeyCode { Space, Escape }

    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>();
        internal static HashSet<string> previous = new HashSet<string>();
        internal static HashSet<string> current = new HashSet<string>();
        internal static bool mouseDown;

        public static string inputString { get; internal set; } = "";
        public static Vector3 mousePosition { get; internal set; }

        static string Name(KeyCode key) { return key.ToString().ToLowerInvariant(); }

        public static bool GetKey(string name) { return current.Contains(name); }
        public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
        public static bool GetKeyDown(string name) { return current.Contains(name) && !previous.Contains(name); }
        public static bool GetKeyUp(string name) { return previous.Contains(name) && !current.Contains(name); }
        public static bool GetKeyUp(KeyCode key) { return GetKeyUp(Name(key)); }
        /// <summary>
        /// Only button 0 ever reads as pressed; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed size; Unity gives the real window's size.
        /// </summary>
        public static int width = 1024;
        public static int height = 768;
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static class Application
    {
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static int targetFrameRate = -1;
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) { Host.pendingLevel = index; }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            // Only a .txt file under Resources in the data path is found, always as a TextAsset,
            // else null; Unity's Resources.Load returns assets of any type.
            string file = Path.Combine(Application.dataPath, "Resources", path + ".txt");
            if (!File.Exists(file)) return null;
            return new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
}
