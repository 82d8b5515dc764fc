// Stand-in for the Unity engine: scene loading (the scenes themselves are built by the host).

namespace UnityEngine
{
    public class AsyncOperation { }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>At the end of the frame every object not kept by DontDestroyOnLoad goes and the scene's builder runs.</summary>
    public static class SceneManager
    {
        internal static string s_pending;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            s_pending = sceneName;
            return new AsyncOperation();
        }
    }
}
