using UnityEngine.SceneManagement;

namespace H.Framework.Scenes
{
    /// <summary>
    /// Scene loading for the framework.
    /// </summary>
    public class ScenesModule
    {
        public void LoadScene(string sceneName, LoadSceneMode mode)
        {
            SceneManager.LoadScene(sceneName, mode);
        }
    }
}
