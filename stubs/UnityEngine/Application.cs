// Stand-in for UnityEngine.Application (Unity engine): save folder, quit, frame rate, no network.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable }

    public static class Application
    {
        static string dataPath;

        // Defaults to a SaveData folder in the working directory; tests point it at a folder of their own.
        public static string persistentDataPath
        {
            get => dataPath ?? Path.Combine(Environment.CurrentDirectory, "SaveData");
            set => dataPath = value;
        }

        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;

        // Sends OnApplicationQuit to MonoBehaviours, then OnDisable to loaded ScriptableObjects.
        public static void Quit() => Player.Quit();
    }
}
