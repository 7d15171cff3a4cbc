// Stand-in for the Unity engine's scene loading namespace (UnityEngine.SceneManagement): BallForce
// names it in a using but calls nothing from it. Application.LoadLevel loads the scenes.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
