// Part of the Unity engine stand-in: Application, Screen and their enums (a player on Android, online).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public sealed class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>Env GAME_DATA_DIR if set, else "save" under the current directory; created on use.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "save");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void Quit() { Engine.QuitRequested = true; }

        public static void LoadLevel(int index) { Engine.LoadedLevels.Add(index.ToString()); }
        public static void LoadLevel(string name) { Engine.LoadedLevels.Add(name); }
        public static void LoadLevelAdditive(int index) { Engine.LoadedLevels.Add(index.ToString()); }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            Engine.LoadedLevels.Add(levelName);
            return new AsyncOperation();
        }

        public static void CaptureScreenshot(string filename) { Engine.Screenshots.Add(filename); }
    }

    // A portrait phone screen, 640 wide as the game is laid out.
    public sealed class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 960; } }
    }
}
