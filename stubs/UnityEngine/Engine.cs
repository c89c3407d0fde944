// Stand-in for the Unity engine (not the engine): time, input, camera, settings, log, attributes, and the
// host side that drives it (what the engine's player does: the build order, the frames, the devices).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        internal static float time { get; set; }
    }

    public enum KeyCode { Space, Escape, E, Q }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>Screen pixels, (0, 0) at the bottom left.</summary>
        public static Vector3 mousePosition { get; internal set; }
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        /// <summary>True during the one frame after the key went down.</summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame() => down.Clear();
    }

    public class Camera : Behaviour
    {
        /// <summary>The fixed screen, in pixels.</summary>
        public const int ScreenWidth = 960, ScreenHeight = 540;
        public float orthographicSize = 5;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = orthographicSize / (ScreenHeight / 2f);
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - ScreenWidth / 2f) * unitsPerPixel, c.y + (position.y - ScreenHeight / 2f) * unitsPerPixel, c.z + position.z);
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    }

    public static class Application
    {
        /// <summary>Marks the run as over; the host stops running frames.</summary>
        public static void Quit()
        {
            Host.HasQuit = true;
            Console.WriteLine("[application] quit");
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>The host side: what the engine's player does around the scripts.</summary>
    public static class Host
    {
        public static bool HasQuit { get; internal set; }

        /// <summary>A fresh run: no saved settings, no input, time 0; registers the build order and loads scene 0.</summary>
        public static void Boot(params (string name, Action build)[] buildOrder)
        {
            World.Reset();
            PlayerPrefs.values.Clear();
            Input.axes.Clear();
            Input.pressed.Clear();
            Input.mousePosition = Vector3.zero;
            HasQuit = false;
            World.buildOrder = buildOrder;
            World.Load(0);
        }

        public static void Frame() => World.Frame();
        public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;
        /// <summary>The key goes down for the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.pressed.Add(key);
        public static void SetMouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
    }
}
