// Stand-in for UnityEngine.UI and UnityEngine.SceneManagement, not the engine: see UnityEngine.cs.
namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene is built anew at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
