// Stand-in for the engine (see README.md): scene loading by name; the host registers what each scene holds.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The load happens at the end of the current frame.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.RequestLoad(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            Engine.RequestLoad(sceneName, op);
            return op;
        }
    }
}
