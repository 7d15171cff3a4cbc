// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): the scene named is
// built at the end of the current frame, by the host's builder (EngineHost.Builder).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineHost.pendingScene = sceneName;
        }
    }
}
