// Stand-in for UnityEngine Time, Input, Application and Debug: values set by EngineHost, no devices.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    // state for the current frame, from EngineHost.PressMouse/PressKey
    public static class Input
    {
        internal static HashSet<int> s_mouse = new HashSet<int>();
        internal static HashSet<KeyCode> s_keys = new HashSet<KeyCode>();

        public static bool GetMouseButtonDown(int button) => s_mouse.Contains(button);
        /// <summary>
        /// This reads the same set as GetMouseButtonDown, so a press reads as both down and up in
        /// one frame. Unity reports up only on the frame the button is released.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => s_mouse.Contains(button);
        public static bool GetKeyDown(KeyCode key) => s_keys.Contains(key);
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer, whatever the host; Unity reports the platform it runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        // GAME_PERSISTENT_DATA_PATH, else <temp>/Program
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "Program");
                Directory.CreateDirectory(p);
                return p;
            }
        }
    }

    // recorded in EngineHost.LogMessages; warnings and errors also go to stderr
    public static class Debug
    {
        public static void Log(object message) => EngineHost.LogMessages.Add("Log: " + message);
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);

        static void Write(string line)
        {
            EngineHost.LogMessages.Add(line);
            Console.Error.WriteLine(line);
        }
    }
}
