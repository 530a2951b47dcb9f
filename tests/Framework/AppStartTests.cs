/*
 * Checks start-up and config lookup through HCommon and HFramework. Start runs app initialization
 * and opens the Ski2D scene; a second InitApp logs its call again but does not rerun the database
 * or leaderboard setup or raise OnAppInit. Configs are handed out as copies, and unknown config or
 * game names return null and log an error while the current game stays.
 */
using System.Linq;
using H.Common;
using H.Framework;
using H.Framework.Config;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Framework
{
    public class AppStartTests
    {
        [Fact]
        public void StartInitsModulesOnceThenLoadsTheStartupScene()
        {
            int appInits = 0;
            TestHost.Start(frames: 1);
            // Subscribing after the first frame, the counter stays 0 even through the extra
            // InitApp below.
            HCommon.App.OnAppInit += () => appInits++;
            TestHost.Frames(1);

            Assert.Contains("[Log] CommonAPI: AppController: INITApp called", TestHost.Log);
            Assert.Equal("Ski2D", SceneManager.GetActiveScene().name);
            HCommon.App.InitApp();
            Assert.Equal(2, TestHost.Log.Count(l => l.Contains("INITApp called")));
            Assert.Single(TestHost.Log, l => l.StartsWith("[Log] Database: "));
            Assert.Single(TestHost.Log, l => l.StartsWith("[Log] Leaderboards: player "));
            Assert.Equal(0, appInits);

            // Setting up a game config resets timeScale to 1.
            Time.timeScale = 0f;
            Assert.True(HCommon.Config.SetupCurrentGameConfig("Ski2D"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void ConfigsAreCopiesAndUnknownOnesAreLogged()
        {
            TestHost.Start();
            Assert.Equal("Ski2D", HCommon.Config.GetGameConfig().GameName);
            // Overwriting the returned config leaves the stored one untouched; a fresh GetConfig
            // still reads 1200.
            JsonUtility.FromJsonOverwrite("{\"configFetchDelay\":7}", HFramework.Config.GetConfig<RemoteConfig>());
            Assert.Equal(1200, HFramework.Config.GetConfig<RemoteConfig>().ConfigFetchDelay);

            Assert.Null(HFramework.Config.GetConfig<GameHubConfig>());
            Assert.Contains("[Error] Config of type: GameHubConfig not found.", TestHost.Log);

            // A missing game config is logged and the current game stays.
            Assert.False(HCommon.Config.SetupCurrentGameConfig("Nope"));
            Assert.Contains("[Error] GameConfig with gameName: Nope not found.", TestHost.Log);
            Assert.Equal("Ski2D", HCommon.Config.GetGameConfig().GameName);
            Assert.Null(HFramework.Config.GetGameConfig<GameConfig>("Nope"));
            Assert.Null(HFramework.Config.GetConfig<RemoteConfig>("Nope"));
            Assert.Contains("[Error] Config with configID: Nope not found.", TestHost.Log);
        }
    }
}
