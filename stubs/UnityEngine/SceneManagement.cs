// Stand-in for UnityEngine.SceneManagement.SceneManager: loading a scene destroys the current one (not the
// DontDestroyOnLoad objects) and runs the host's loader (UnityHost.Engine.SceneLoader) for it.
using UnityHost;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
    }
}
