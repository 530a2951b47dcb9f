/*
 * Checks the ad layer through HCommon.Ads and HFramework.Ads: which provider serves rewarded and
 * interstitial videos, what the video_started and video_finished events carry, and when CrossPromo
 * rules allow a death or restart ad. Each test starts the program with TestHost.Start and advances
 * time with EngineLoop, waiting 3.1 s whenever an ad must end. Providers are turned off through
 * the static Vungle.AdsAvailable and Advertisement.AdsAvailable flags, and the st2 field of the
 * logged events names each ad's purpose.
 */
using System.Linq;
using H.Common;
using H.Common.Ads;
using H.Framework;
using H.Framework.Ads;
using H.Framework.CrossPromo;
using H.Internal.Windows;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Tests.Framework
{
    public class AdsTests
    {
        /// <summary>Starts the program and waits for Vungle to load its placements (a second after its init).</summary>
        private static void StartWithAdsLoaded()
        {
            TestHost.Start();
            // Half a second of margin past that load delay.
            EngineLoop.Run(1.5f);
        }

        private static string[] St2Of(string eventName)
        {
            // st2 of each logged event of that name, in logging order.
            return TestHost.Events(eventName).Select(e => e["st2"].GetString()).ToArray();
        }

        [Fact]
        public void RewardedAdComesFromVungleThenUnityAdsElseNone()
        {
            StartWithAdsLoaded();
            AdsResult result = AdsResult.Failed;
            string provider = null;
            Assert.True(HCommon.Ads.IsReady());
            // The callback gets the result and the provider name; the call returns true when an ad
            // starts.
            Assert.True(HCommon.Ads.ShowRewardedVideo((r, p) => { result = r; provider = p; }));
            var started = TestHost.Events("video_started").Single();
            // st1 to st3 read monetization, continue and vungle_ads, with value 1.
            Assert.Equal(new[] { "monetization", "continue", "vungle_ads" }, new[] { started["st1"], started["st2"], started["st3"] }.Select(v => v.GetString()));
            Assert.Equal(1, started["value"].GetInt32());
            Assert.True(HFramework.Ads.IsPlayingAds);
            EngineLoop.Run(3.1f);
            Assert.Equal(AdsResult.Finished, result);
            Assert.Equal("vungle_ads", provider);
            Assert.Equal(new[] { "continue" }, St2Of("video_finished"));
            // Once the ad finishes the service clears its callback, so a later ad cannot invoke
            // the earlier one.
            Assert.Null(Object.FindObjectOfType<VungleAdsService>().OnAdFinish);

            // With Vungle off the same call falls back to Unity Ads.
            Vungle.AdsAvailable = false;
            Assert.True(HCommon.Ads.ShowRewardedVideo((r, p) => provider = p));
            EngineLoop.Run(3.1f);
            Assert.Equal("unity_ads", provider);

            // With both providers off, IsReady is false and the show call returns false without
            // invoking the callback, so provider keeps "unity_ads".
            Advertisement.AdsAvailable = false;
            Assert.False(HCommon.Ads.IsReady());
            Assert.False(HCommon.Ads.ShowRewardedVideo((r, p) => provider = "none"));
            Assert.Equal("unity_ads", provider);
        }

        [Fact]
        public void VungleAdAskedForBeforeItsFirstLoadPlaysTheIOSPlacementOnIOS()
        {
            TestHost.Start();
            // The platform is set after start; the ad is asked for while IsReady is still false
            // and plays once loading completes.
            Application.platform = RuntimePlatform.IPhonePlayer;
            VungleAdsService vungle = Object.FindObjectOfType<VungleAdsService>();
            Assert.False(vungle.IsReady);
            vungle.ShowRewardedVideo();
            EngineLoop.Run(1.5f);
            Assert.True(vungle.IsPlayingAd);
            Assert.Contains("[Log] [Vungle] playing ad REWARDED-IOS", TestHost.Log);
        }

        [Fact]
        public void InterstitialsPlayAsAdsWithTheirPlacement()
        {
            StartWithAdsLoaded();
            Assert.True(HFramework.Ads.ShowInterstitialVideo());
            Assert.True(HFramework.Ads.IsPlayingAds);
            EngineLoop.Run(3.1f);
            Assert.False(HFramework.Ads.IsPlayingAds);
            Assert.True(HFramework.Ads.ShowDeathInterstitialVideo());
            EngineLoop.Run(3.1f);
            // ShowInterstitialVideo logs st2 restart and ShowDeathInterstitialVideo logs death,
            // each started and finished in that order.
            Assert.Equal(new[] { "restart", "death" }, St2Of("video_started"));
            Assert.Equal(new[] { "restart", "death" }, St2Of("video_finished"));

            // Unity Ads has no interstitials.
            Vungle.AdsAvailable = false;
            Assert.False(HFramework.Ads.ShowInterstitialVideo());
        }

        [Fact]
        public void DeathAdShowsAfterEnoughLossesByTheContinueFlags()
        {
            TestHost.Start();
            CrossPromoConfig config = HFramework.Config.Configs.OfType<CrossPromoConfig>().Single();
            // With one death between ads and no death ad before continue, two losses without a
            // continue show nothing; after ContinueGame the next loss shows one death ad, and a
            // loss right after it shows none.
            config.DeathsCountBetweenDeathAd = 1;
            config.ShowDeathAdBeforeContinue = false;
            EngineLoop.Run(1.5f);

            HCommon.Game.OnGameplayLost();
            HCommon.Game.OnGameplayLost();
            Assert.Empty(St2Of("video_started"));

            HCommon.Game.ContinueGame();
            HCommon.Game.OnGameplayLost();
            Assert.Equal(new[] { "death" }, St2Of("video_started"));
            EngineLoop.Run(3.1f);
            HCommon.Game.OnGameplayLost();
            Assert.Equal(new[] { "death" }, St2Of("video_started"));
        }
    
        /// <summary>Starts a gameplay, steps until the player loses, then presses Retry on the result window.</summary>
        private static void PlayAndRetry()
        {
            HCommon.Game.GameplayStart();
            // Up to 900 frames for the player to lose; the loop ends as soon as the result window
            // exists.
            for (int i = 0; i < 900 && HFramework.Windows.GetWindow<WindowResult>() == null; i++)
            {
                TestHost.Frames(1);
            }
            TestHost.Run("click RetryButton");
            // Two frames let the retry handling run before the caller checks events.
            TestHost.Frames(2);
        }

        [Fact]
        public void RetryShowsARestartAdOnlyWhenTheRulesAllow()
        {
            TestHost.Start();
            CrossPromoConfig config = HFramework.Config.Configs.OfType<CrossPromoConfig>().Single();
            // First restart ad after two games, then every game, at least 1 s of gameplay and 30 s
            // between ads; 100 deaths keeps death ads out of the count.
            config.FirstShowRestartInterstitialGamesCount = 2;
            config.NextShowRestartInterstitialGamesCount = 1;
            config.RestartInterstitialMinGameplayTime = 1;
            config.DelayBetweenRestartInterstitial = 30;
            config.DeathsCountBetweenDeathAd = 100;
            int shown = 0;
            HFramework.CrossPromo.OnInterstitialShown += () => shown++;
            EngineLoop.Run(1.5f);

            PlayAndRetry();
            Assert.Empty(St2Of("video_started"));
            // The second retry brings the first restart ad and raises OnInterstitialShown once.
            PlayAndRetry();
            Assert.Equal(new[] { "restart" }, St2Of("video_started"));
            Assert.Equal(1, shown);

            // Too soon after the last one, then too little gameplay since it.
            PlayAndRetry();
            // The previous retry came within 30 s of the last ad; now the gap rule is off but 1000
            // s of gameplay is required, so this retry shows nothing either.
            config.DelayBetweenRestartInterstitial = 0;
            config.RestartInterstitialMinGameplayTime = 1000;
            PlayAndRetry();
            Assert.Equal(1, shown);
            Assert.Single(St2Of("video_started"));
        }
    }
}
