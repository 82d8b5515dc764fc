// Stand-in for the Unity engine: scene loading (the scenes themselves are built by the host).

namespace UnityEngine
{
    public class AsyncOperation { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>At the end of the frame every object not kept by DontDestroyOnLoad goes and the scene's builder runs.</summary>
    public static class SceneManager
    {
        internal static string s_pending, s_active = "";

        public static void LoadScene(string sceneName) => s_pending = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            s_pending = sceneName;
            return new AsyncOperation();
        }

        public static Scene GetActiveScene() => new() { name = s_active };
    }
}
