// Stand-in for UnityEngine.SceneManagement: scenes registered by the host by build index, loaded at the end of the frame.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(int buildIndex, string name)
        {
            this.buildIndex = buildIndex;
            this.name = name;
        }

        public int buildIndex { get; }
        public string name { get; }
        public bool isLoaded => buildIndex >= 0 && buildIndex == EngineHost.ActiveSceneIndex;

        /// <summary>The active scene's root objects; objects kept by DontDestroyOnLoad are not part of it.</summary>
        public GameObject[] GetRootGameObjects() => isLoaded ? EngineHost.SceneRoots().Where(g => !g.m_DontDestroy).ToArray() : new GameObject[0];
    }

    public static class SceneManager
    {

        public static Scene GetActiveScene() => new Scene(EngineHost.ActiveSceneIndex, EngineHost.ActiveSceneName);

        /// <summary>The load happens at the end of the current frame, as in the engine.</summary>
        public static void LoadScene(int sceneBuildIndex) => EngineHost.RequestScene(sceneBuildIndex);

        public static void LoadScene(string sceneName) => EngineHost.RequestScene(EngineHost.SceneIndex(sceneName));
    }
}
