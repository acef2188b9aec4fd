// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): LoadScene destroys the scene's
// objects but the DontDestroyOnLoad ones at the end of the frame, makes the scene active and raises
// sceneLoaded, where the host builds that scene's objects.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Stand-in only: the scenes in build order, as Unity's Build Settings list them.</summary>
        public static readonly List<string> buildScenes = new List<string>();
        static Scene active;
        static string pending;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => pending = sceneName;
        public static void LoadScene(int sceneBuildIndex) => pending = buildScenes[sceneBuildIndex];

        internal static void Reset(string sceneName)
        {
            pending = null;
            sceneLoaded = null;
            active = new Scene { name = sceneName, buildIndex = buildScenes.IndexOf(sceneName) };
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            foreach (GameObject go in World.objects.Where(g => g.transform.parent == null && g.InScene && !g.keepOnLoad).ToList())
                World.DestroyNow(go);
            active = new Scene { name = name, buildIndex = buildScenes.IndexOf(name) };
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
    }
}
