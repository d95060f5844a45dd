// Stand-in for the Unity engine's services (UnityEngine): time, application, device id, screen,
// camera, log, saved preferences, resources, input and the social sign-in, as plain state on this
// host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixedStep;
        internal static float frameDelta;

        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;

        /// <summary>
        /// Scaled seconds since the scene started.
        /// </summary>
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static int frameCount { get; internal set; }

        /// <summary>
        /// Inside FixedUpdate this is the fixed step, as in the engine.
        /// </summary>
        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta; }
        }

        internal static void Reset()
        {
            time = fixedTime = frameDelta = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        WindowsPlayer,
        LinuxPlayer,
        IPhonePlayer
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        public static RuntimePlatform platform
        {
            get { return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer; }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This machine's name stands for the device's own id.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get { return Environment.MachineName; }
        }
    }

    public enum ScreenOrientation
    {
        Portrait
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>
    /// An orthographic camera: a world unit is Screen.height / (2 * orthographicSize) pixels, and the
    /// camera's position is the middle of the screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get { return EngineHost.All<Camera>().FirstOrDefault(camera => camera.gameObject.CompareTag("MainCamera")); }
        }

        float PixelsPerUnit
        {
            get { return Screen.height / (2f * orthographicSize); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) * PixelsPerUnit + Screen.width / 2f, (position.y - eye.y) * PixelsPerUnit + Screen.height / 2f, position.z - eye.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) / PixelsPerUnit, eye.y + (position.y - Screen.height / 2f) / PixelsPerUnit, eye.z + position.z);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Kept in a text file, one "key=value" a line, so that it survives a restart: the file named by
    /// the PLAYERPREFS_FILE environment variable, else playerprefs.txt in the working folder.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string path;

        internal static void Load()
        {
            path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            path = string.IsNullOrEmpty(path) ? "playerprefs.txt" : path;
            values.Clear();
            foreach (string[] pair in File.Exists(path) ? File.ReadAllLines(path).Select(line => line.Split('=')).Where(pair => pair.Length == 2) : new string[0][])
            {
                values[pair[0]] = int.Parse(pair[1]);
            }
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    /// <summary>
    /// Reads sprites from the Resources folder beside the program; a sprite is named after its file.
    /// </summary>
    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            return LoadAll<T>(Path.GetDirectoryName(path)).FirstOrDefault(sprite => sprite.name == Path.GetFileName(path));
        }

        /// <summary>
        /// Every file in the folder, in name order.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(root, path);
            if (!Directory.Exists(folder))
            {
                return new T[0];
            }
            return Directory.GetFiles(folder).OrderBy(file => file, StringComparer.Ordinal)
                .Select(file => (T)(Object)new Sprite(Path.GetFileNameWithoutExtension(file), Vector2.zero)).ToArray();
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Ended
    }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    /// <summary>
    /// The pointer as the host sets it: a change made between frames is seen as down or up in the
    /// next frame. This host has no keyboard and no touch screen unless the host sets touches.
    /// </summary>
    public static class Input
    {
        static bool held;
        static int downFrame;
        static int upFrame;

        public static bool simulateMouseWithTouches = true;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && downFrame == Time.frameCount;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && upFrame == Time.frameCount;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        /// <summary>
        /// The host presses or releases the pointer at a screen position.
        /// </summary>
        public static void SetMouseButton(bool down, Vector3 position)
        {
            mousePosition = position;
            if (held != down)
            {
                held = down;
                if (down)
                {
                    downFrame = Time.frameCount + 1;
                }
                else
                {
                    upFrame = Time.frameCount + 1;
                }
            }
        }

        internal static void Reset()
        {
            held = false;
            downFrame = upFrame = -1;
            touches = new Touch[0];
            mousePosition = Vector3.zero;
            simulateMouseWithTouches = true;
        }
    }

    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// The sign-in service is not rebuilt: signing in always succeeds for the local user.
    /// </summary>
    class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    public static class Social
    {
        public static ILocalUser localUser { get; internal set; } = new LocalUser();

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Social: achievements opened");
        }
    }
}
