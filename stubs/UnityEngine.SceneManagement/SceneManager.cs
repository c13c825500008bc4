// Stand-in for UnityEngine.SceneManagement: no scene files; LoadScene takes effect at the end of the
// frame, destroys what DontDestroyOnLoad does not keep and raises sceneLoaded, where the game's
// start builds that scene's objects.
using EngineStandIn;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = Runtime.ActiveScene };

        public static void LoadScene(string sceneName) => Runtime.RequestScene(sceneName);

        internal static void RaiseSceneLoaded(string name)
        {
            var handlers = sceneLoaded;
            if (handlers == null)
                return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in handlers.GetInvocationList())
                Runtime.Call(() => handler(new Scene { name = name }, LoadSceneMode.Single));
        }

        internal static void Reset() => sceneLoaded = null;
    }
}
