/*
 * Waits for app init, then loads the configured startup scene in single mode, unsubscribing and
 * destroying itself so the load runs only once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using H.Framework;
using H.Framework.Config;

namespace H.Common
{
    public class StartupSceneLoader : MonoBehaviour
    {
        private void Awake()
        {
            HCommon.App.OnAppInit += OnAppInit;
        }

        private void OnAppInit()
        {
            HCommon.App.OnAppInit -= OnAppInit;
            GameConfig gameConfig = HCommon.Config.GetGameConfig();
            HFramework.Scenes.LoadScene(gameConfig.StartupSceneName, LoadSceneMode.Single);
            Destroy(this);
        }
    }
}
