// Stand-in for the Unity engine, which can't be had here: the values, time, input, log and
// settings that the scripts in src/ call, written from those calls.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public record struct Vector2(float x, float y);

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color yellow => new Color(1, 1, 0, 1);

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public enum KeyCode { Space, P }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        /// <summary>Host side: the key is down for the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        internal static void Release() => pressed.Clear();
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>An input action's value, as the Input System hands it to OnMove and the like.</summary>
    public class InputValue
    {
        readonly object value;

        public InputValue(object value) { this.value = value; }

        public T Get<T>() => (T)value;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { On, ShadowsOnly }
}
