// Engine stand-in: scene loading through the Engine's scene registry. An asynchronous load is ready (progress
// 0.9) at the end of the frame it starts in; at the end of a later frame in which its activation is allowed it
// makes the scene and is done (progress 1). A coroutine that yields it waits until it is done.
namespace UnityEngine
{
    public class AsyncOperation
    {
        internal readonly int m_sceneIndex;

        internal AsyncOperation(int sceneIndex)
        {
            m_sceneIndex = sceneIndex;
        }

        public bool allowSceneActivation { get; set; } = true;

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.LoadScene(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(Engine.SceneIndexOf(sceneName));
        }
    }
}
