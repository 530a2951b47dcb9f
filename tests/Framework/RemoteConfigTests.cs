/*
 * Checks how remote config values, read from a JSON file in the data folder, are applied to the
 * stored configs. Given fields overwrite the data values, and a fetch delay among the values
 * restarts the fetch loop with that delay. A malformed value only logs a warning. Fetch writes the
 * file and starts the service's timer from inside a frame, so the fetch runs on the host's loop,
 * and FramesUntil then steps frames until the callbacks report.
 */
using System.IO;
using System.Linq;
using H.Common;
using H.Framework;
using H.Framework.Config;
using H.Framework.CrossPromo;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
    public class RemoteConfigTests
    {
        private static CrossPromoConfig StoredCrossPromo()
        {
            return HFramework.Config.Configs.OfType<CrossPromoConfig>().First();
        }

        private static void Fetch(string remoteValues)
        {
            File.WriteAllText(Path.Combine(TestHost.DataDir, "remote-config.json"), remoteValues);
            // Started inside a frame, as the program starts it, so the fetch continues on the host's thread.
            System.Action<float> start = null;
            // The handler unsubscribes itself on its first call, so the timer is started once, in
            // the single frame stepped below.
            start = delta =>
            {
                EngineLoop.BeforeUpdate -= start;
                HFramework.Config.GetComponent<FirebaseRemoteConfigService>().ApplyTimer(1200);
            };
            EngineLoop.BeforeUpdate += start;
            TestHost.Frames(1);
        }

        [Fact]
        public void FetchOverwritesGivenFieldsAndSetsTheNextFetchDelay()
        {
            TestHost.Start();
            // Without a values file the configs keep their data values.
            Assert.Equal(1, StoredCrossPromo().DeathsCountBetweenDeathAd);
            bool fetched = false;
            int updates = 0;
            HCommon.Config.OnConfigFetched += applied => fetched |= applied;
            StoredCrossPromo().OnRemoteConfigUpdate += config => updates++;

            // The RemoteConfig value is itself a JSON string that holds the fetch delay, while
            // CrossPromoConfig is a nested object. RestartInterstitialMinGameplayTime is not
            // given, so its data value of 20 is expected to stay.
            Fetch("{\"RemoteConfig\":\"{\\\"configFetchDelay\\\":5}\",\"CrossPromoConfig\":{\"deathsCountBetweenDeathAd\":4}}");
            Assert.True(TestHost.FramesUntil(() => fetched));

            Assert.Equal(4, StoredCrossPromo().DeathsCountBetweenDeathAd);
            Assert.Equal(20f, StoredCrossPromo().RestartInterstitialMinGameplayTime);
            Assert.True(StoredCrossPromo().remoteRefreshTimestamp > 0f);
            Assert.True(updates >= 1);
            Assert.Equal(5, HFramework.Config.GetConfig<RemoteConfig>().ConfigFetchDelay);

            // The fetch loop restarted with 5 s: a changed file is picked up after 5 s, not before.
            File.WriteAllText(Path.Combine(TestHost.DataDir, "remote-config.json"), "{\"CrossPromoConfig\":{\"deathsCountBetweenDeathAd\":6}}");
            TestHost.Run("wait 4");
            Assert.Equal(4, StoredCrossPromo().DeathsCountBetweenDeathAd);
            // 4 s plus 1.2 s passes the 5 s delay, and FramesUntil then waits for that fetch to
            // finish.
            TestHost.Run("wait 1.2");
            Assert.True(TestHost.FramesUntil(() => StoredCrossPromo().DeathsCountBetweenDeathAd == 6));
        }

        [Fact]
        public void MalformedValueLogsAWarningAndKeepsTheConfig()
        {
            TestHost.Start();
            float before = StoredCrossPromo().remoteRefreshTimestamp;
            Fetch("{\"CrossPromoConfig\":\"{broken\"}");
            Assert.True(TestHost.FramesUntil(() => StoredCrossPromo().remoteRefreshTimestamp > before));
            Assert.Contains(TestHost.Log, l => l.StartsWith("[Warning]"));
            Assert.Equal(1, StoredCrossPromo().DeathsCountBetweenDeathAd);
        }
    }
}
