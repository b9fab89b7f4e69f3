// Stand-in for the rest of UnityEngine that the scripts use: input devices the host sets, physics components,
// Camera, Sprite, Debug, Gizmos, settings, Application and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space,
        LeftShift,
        RightShift,
        LeftControl,
        RightControl
    }

    /// <summary>The host holds axes and presses keys; a key is down (or up) for the one frame it is pressed (or released).</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>();
        public static Gyroscope gyro { get; private set; } = new Gyroscope();

        public static float GetAxis(string axisName) => Axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Up.Contains(key);

        internal static void EndFrame()
        {
            Down.Clear();
            Up.Clear();
        }

        internal static void Reset()
        {
            Axes.Clear();
            EndFrame();
            gyro = new Gyroscope();
        }
    }

    public class Gyroscope
    {
        public Quaternion attitude = Quaternion.identity;
        public bool enabled;
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Camera : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    /// <summary>DrawCube records each cube with the matrix and color in force, so the host can show what the scene view draws.</summary>
    public static class Gizmos
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color;
        public static readonly List<(Matrix4x4 matrix, Color color, Vector3 center, Vector3 size)> Cubes = new List<(Matrix4x4, Color, Vector3, Vector3)>();

        public static void DrawCube(Vector3 center, Vector3 size) => Cubes.Add((matrix, color, center, size));
    }

    public static class QualitySettings
    {
        internal static int level;

        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class Application
    {
        /// <summary>Asks the host's loop to end.</summary>
        public static void Quit() => World.QuitRequested = true;
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer = "";
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}
