// Stand-in for Unity's static services: Time, Debug, Application, Screen, SleepTimeout, Handheld, RenderSettings, GUI/GUILayout, and the SerializeField/RequireComponent attributes.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>Simulated time: every frame lasts EngineHost.FrameTime.</summary>
    public static class Time
    {
        public static float time { get { return (float)Runtime.Time; } }
        public static float deltaTime { get { return EngineHost.FrameTime; } }
        /// <summary>
        /// Read-only here and tied to the frame time, whereas Unity's fixedDeltaTime is a settable
        /// physics step of its own.
        /// </summary>
        public static float fixedDeltaTime { get { return EngineHost.FrameTime; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>Loads the scene of that name at the end of the frame (see EngineHost).</summary>
        public static void LoadLevel(string name)
        {
            EngineHost.RequestLevel(name);
        }

        /// <summary>The device is online.</summary>
        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        /// <summary>The program's base directory.</summary>
        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, unlike Unity, which reports the current screen
        /// resolution.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Handheld
    {
        /// <summary>
        /// Empty body, so nothing happens, while Unity vibrates the device on handheld platforms.
        /// </summary>
        public static void Vibrate()
        {
        }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    /// <summary>Immediate-mode GUI: the stand-in never calls OnGUI, so these draw nothing.</summary>
    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
        }
    }

    public sealed class GUILayoutOption
    {
    }

    public static class GUILayout
    {
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void FlexibleSpace() { }
        public static void Space(float pixels) { }
        public static void Label(string text, params GUILayoutOption[] options) { }
        /// <summary>
        /// Always false in this stub, unlike Unity, which returns true when the button is clicked.
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static string TextField(string text, params GUILayoutOption[] options) { return text; }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>AddComponent adds the required component first when the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type _type;

        public RequireComponent(Type requiredComponent)
        {
            _type = requiredComponent;
        }
    }
}
