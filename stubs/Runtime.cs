// Stand-in for the Unity engine, which this machine can't run: time, logging, input, paths and
// the attributes that the game's scripts use.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// The frame's length, or fixedDeltaTime inside FixedUpdate.
        /// </summary>
        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;

        /// <summary>
        /// Game time since the scene started, never the wall clock.
        /// </summary>
        public static float time => EngineHost.Now;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>
    /// HOST: the host presses for the player; a button press or release is seen in the next frame.
    /// </summary>
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<int> pressed = new HashSet<int>();
        private static readonly HashSet<int> released = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        public static bool GetMouseButtonDown(int button) => pressed.Contains(button);

        public static bool GetMouseButtonUp(int button) => released.Contains(button);

        public static void SetAxisRaw(string axisName, float value) => axes[axisName] = value;

        public static void PressMouseButton(int button) => pressed.Add(button);

        public static void ReleaseMouseButton(int button) => released.Add(button);

        internal static void Reset()
        {
            axes.Clear();
            EndFrame();
            mousePosition = new Vector3(0f, 0f, 0f);
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            released.Clear();
        }
    }

    public static class Application
    {
        /// <summary>
        /// The StreamingAssets folder beside the built program.
        /// </summary>
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }
}
