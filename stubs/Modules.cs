// Stand-in for the Unity engine's UI and scene modules (UnityEngine.UI, UnityEngine.SceneManagement):
// a label's text, and scene loads that the frame loop carries out at the end of the frame.
using System.IO;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Path.GetFileName(Engine.ScenePath) };

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation();
            Engine.PendingLoad = (sceneName, operation);
            return operation;
        }
    }
}
