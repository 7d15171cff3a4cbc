// Stand-in for the Unity engine's services that the game's scripts call (PlayerPrefs, Application,
// SystemInfo, Screen, QualitySettings, Time, Input, Debug, WaitForSeconds and the enums and attribute
// beside them); PlayerPrefs are kept in memory for the process.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum HideFlags
    {
        DontSave
    }

    public enum KeyCode
    {
        UpArrow,
        DownArrow
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public enum RuntimePlatform
    {
        IPhonePlayer,
        OSXPlayer,
        LinuxPlayer
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static float GetFloat(string key)
        {
            return values.TryGetValue(key, out object value) && value is float f ? f : 0;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object value) && value is string s ? s : "";
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Application
    {
        public static NetworkReachability internetReachability { get; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform platform { get; } = RuntimePlatform.LinuxPlayer;

        public static string loadedLevelName
        {
            get { return EngineHost.loadedScene; }
        }

        public static int loadedLevel
        {
            get { return Array.IndexOf(EngineHost.Scenes, EngineHost.loadedScene); }
        }

        // The scene named is built at the end of the current frame, by the host's builder.
        public static void LoadLevel(string name)
        {
            EngineHost.pendingScene = name;
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(EngineHost.Scenes[index]);
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080, where Unity reports the current window's width.
        /// </summary>
        public static int width { get; } = 1080;
    }

    public static class QualitySettings
    {
        static int level;

        public static void SetQualityLevel(int index)
        {
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // Fixed at 0.02 s, unlike Unity's measured frame time, so Time.time is the frame count
            // times 0.02: frame 50 gives 1 s.
            get { return 0.02f; }
        }

        public static float time
        {
            get { return EngineHost.frame * deltaTime; }
        }
    }

    public static class Input
    {
        public static float GetAxis(string axisName)
        {
            // An axis the host has not set reads 0 here, whereas Unity throws ArgumentException
            // for an axis that is not set up in its input settings.
            return EngineHost.Axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static bool GetKey(KeyCode key)
        {
            return EngineHost.Keys.Contains(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    // Resumes the coroutine once game time has moved on by seconds (0: the next frame).
    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
