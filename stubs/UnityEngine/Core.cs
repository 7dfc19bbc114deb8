// A stand-in for the Unity engine: time, input, logging, the application, resources, random numbers and attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float frameDelta;
        internal static bool inFixedStep;

        public static float time { get; internal set; }
        public static float timeScale = 1f;
        internal static float unscaledTime;

        public static float deltaTime { get { return inFixedStep ? Engine.FixedStep : frameDelta; } }

        internal static void Reset()
        {
            time = 0f;
            unscaledTime = 0f;
            frameDelta = 0f;
            timeScale = 1f;
            inFixedStep = false;
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these keys exist here, numbered from zero, unlike Unity, where KeyCode.A is 97.
        /// </summary>
        None, A, D, S, Backspace, Return, Space, LeftShift, RightShift, Mouse0, Mouse1
    }

    /// <summary>What the scripts read, and setters with which the host feeds it.</summary>
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly HashSet<string> up = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static string[] joystickNames = new string[0];

        public static Vector3 mousePosition { get; set; }

        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static bool GetKey(KeyCode key) { return held.Contains(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key.ToString()); }
        public static bool GetButtonDown(string buttonName) { return down.Contains("button:" + buttonName); }

        /// <summary>
        /// An unset axis reads 0 here, and an unset button reads false, unlike Unity, which throws
        /// for names missing from its input settings.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        /// <summary>
        /// This gives the same value as GetAxis here. In Unity only GetAxisRaw skips the axis
        /// smoothing.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        public static string[] GetJoystickNames() { return joystickNames.ToArray(); }

        /// <summary>Host: presses or releases a key.</summary>
        public static void SetKey(KeyCode key, bool pressed) { Set(key.ToString(), pressed); }

        /// <summary>Host: presses or releases a virtual button.</summary>
        public static void SetButton(string buttonName, bool pressed) { Set("button:" + buttonName, pressed); }

        /// <summary>Host: sets an axis, which stays until set again.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>Host: the connected joysticks; none means mouse and keyboard.</summary>
        public static void SetJoystickNames(params string[] names) { joystickNames = names; }

        static void Set(string input, bool pressed)
        {
            if (pressed && held.Add(input)) down.Add(input);
            if (!pressed && held.Remove(input)) up.Add(input);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
            axes.Clear();
            joystickNames = new string[0];
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        internal static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }

        /// <summary>Draws only in the editor's scene view, which a build has not.</summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }

        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1920 by 1080, unlike Unity, which reports the real window size.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Application
    {
        /// <summary>Host: set once a script has asked to quit.</summary>
        public static bool hasQuit { get; private set; }

        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }

        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

        /// <summary>
        /// This only sets the flag. Unlike Unity, nothing shuts down here.
        /// </summary>
        public static void Quit() { hasQuit = true; }

        internal static void Reset() { hasQuit = false; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object prefab;
            return prefabs.TryGetValue(path, out prefab) ? prefab : null;
        }

        /// <summary>Host: makes an object a prefab (no part of the scene) that Load finds under that path.</summary>
        public static void Register(string path, GameObject prefab)
        {
            prefabs[path] = Engine.Prefab(prefab);
        }

        internal static void Reset() { prefabs.Clear(); }
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed repeats one sequence on every run and after Reset, unlike Unity, which
        /// seeds randomly at startup.
        /// </summary>
        static System.Random generator = new System.Random(1);

        /// <summary>Int range: max excluded.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        /// <summary>Float range: max included.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = Range(0f, 2f * Mathf.PI), radius = Mathf.Sqrt(Range(0f, 1f));
                return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
                return v;
            }
        }

        internal static void Reset() { generator = new System.Random(1); }
    }

    public static class Mathf
    {
        internal const float PI = (float)Math.PI;
        public const float Rad2Deg = 180f / PI;
        internal const float Deg2Rad = PI / 180f;

        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        internal static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        internal static float Sin(float f) { return (float)Math.Sin(f); }
        internal static float Cos(float f) { return (float)Math.Cos(f); }
        internal static float Clamp01(float value) { return value < 0f ? 0f : value > 1f ? 1f : value; }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// Both limits are dropped here, while Unity's attribute keeps them as min and max.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped here, while Unity's AddComponent also adds the required component.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
