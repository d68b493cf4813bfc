// Stand-in for UnityEngine.SceneManagement (Unity engine): LoadScene, the active scene and the sceneLoaded event.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }

        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        internal static Scene active = new Scene(null, -1);

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;

        // Takes effect at the end of the current frame (or before the next one, when called between frames).
        public static void LoadScene(int sceneBuildIndex) => Player.RequestLoad(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Player.RequestLoad(sceneName);

        internal static void RaiseLoaded()
        {
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try { handler(active, LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogError(e); }
            }
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            active = new Scene(null, -1);
        }
    }
}
