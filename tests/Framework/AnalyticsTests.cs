/*
 * Checks the analytics events the framework emits, read back as parsed params through
 * TestHost.Events and as per-service lines in TestHost.Log. It covers the launch event on start,
 * custom events whose st1 to st3 values are merged with base params such as sku, id and id_type,
 * pause and focus events carrying the score, and events dropped when analytics is not yet
 * subscribed, no user exists or no game config is set. Session count and user id are read from
 * HInternal.Save across TestHost.Restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using H.Common;
using H.Framework;
using H.Framework.Config;
using H.Internal;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
    public class AnalyticsTests
    {
        [Fact]
        public void LaunchEventReachesEveryServiceAndSessionsRisePerStart()
        {
            TestHost.Start();
            var launch = TestHost.Events("launch").Single();
            Assert.Equal("launch", launch["st1"].GetString());
            Assert.Equal(1, launch["value"].GetInt32());
            Assert.Equal("hgames", launch["sku"].GetString());
            Assert.Equal(HInternal.Save.UID, launch["id"].GetString());
            Assert.True(launch["online"].GetBoolean());
            Assert.False(launch["hub"].GetBoolean());
            Assert.Equal("offline", launch["id_type"].GetString());
            // Each of the three analytics services logs the launch event with the sku param.
            foreach (string service in new[] { "[Firebase Analytics] launch {", "[AppsFlyer] trackRichEvent launch {", "[UnityAnalytics] launch {" })
            {
                Assert.Contains(TestHost.Log, l => l.Contains(service) && l.Contains("sku=hgames"));
            }
            Assert.Equal(1, HInternal.Save.GetProfileStatisticsSave().Sessions);

            string uid = HInternal.Save.UID;
            // Restart keeps saved data: the session count rises to 2 and the UID stays the same.
            TestHost.Restart();
            Assert.Equal(2, HInternal.Save.GetProfileStatisticsSave().Sessions);
            Assert.Equal(uid, HInternal.Save.UID);
        }

        [Fact]
        public void CustomEventsCarryTheStValuesAndTheBaseParams()
        {
            TestHost.Start();
            // Escape in the menu shows the exit prompt, whose event carries sku ski2d rather than
            // launch's hgames.
            TestHost.Run("key Escape");
            var exit = TestHost.Events("game_exit_displayed").Single();
            Assert.Equal("menu", exit["st1"].GetString());
            Assert.Equal("exit", exit["st2"].GetString());
            Assert.Equal("ski2d", exit["sku"].GetString());

            HCommon.Analytics.LogCustomEvent("test_event", "a", "b", "c", new Dictionary<string, object> { { "extra", 7 } });
            var custom = TestHost.Events("test_event").Single();
            Assert.Equal(new[] { "a", "b", "c" }, new[] { custom["st1"], custom["st2"], custom["st3"] }.Select(v => v.GetString()));
            // Caller params sit beside the st values and base params in the same event.
            Assert.Equal(7, custom["extra"].GetInt32());
            Assert.Contains(TestHost.Log, l => l.StartsWith("[Log] [Firebase Analytics] test_event {") && l.Contains("extra=7") && l.Contains("id_type=offline"));

            // A base key given again by the caller cannot be added twice.
            Assert.Throws<ArgumentException>(() => HCommon.Analytics.LogCustomEvent("dup_event", "a", "b", null, new Dictionary<string, object> { { "sku", "mine" } }));
        }

        [Fact]
        public void PauseAndFocusEventsCarryTheScore()
        {
            TestHost.Start();
            // The four combinations of the pause and focus flags each produce one of the four
            // events checked in the loop below.
            HCommon.Game.OnGamePaused(true, false);
            HCommon.Game.OnGamePaused(false, false);
            HCommon.Game.OnGamePaused(true, true);
            HCommon.Game.OnGamePaused(false, true);
            foreach (string name in new[] { "game_paused", "game_resume", "focus_lost", "focus_resumed" })
            {
                var paused = TestHost.Events(name).Single();
                Assert.Equal("gameplay", paused["st1"].GetString());
                // The value is the current score cast to int.
                Assert.Equal((int)HCommon.GameplayInterface.GetScore(), paused["value"].GetInt32());
            }

            // Losing and regaining application focus logs a resume event with st1 launch.
            TestHost.Run("focus false");
            TestHost.Run("focus true");
            Assert.Equal("launch", TestHost.Events("resume").Single()["st1"].GetString());
        }

        [Fact]
        public void EventsBeforeInitOrWithoutUserOrGameAreDropped()
        {
            // Focus regained in the first frame, before the analytics controller subscribes at its end.
            Action<float> focus = deltaTime => GameObject.Find("Framework").SendMessage("OnApplicationFocus", true);
            TestHost.Start(frames: 0);
            // The handler is removed after one frame so later frames do not resend focus; launch
            // is logged but resume is not.
            EngineLoop.BeforeUpdate += focus;
            TestHost.Frames(1);
            EngineLoop.BeforeUpdate -= focus;
            Assert.Single(TestHost.Events("launch"));
            Assert.Empty(TestHost.Events("resume"));

            // Clearing the private static auth field through reflection leaves no user, so the
            // custom event is not logged.
            typeof(HFramework).GetField("auth", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            HCommon.Analytics.LogCustomEvent("no_user", "a", "b");
            Assert.Empty(TestHost.Events("no_user"));

            // InitAuth restores the user; setting a null game config throws, so the next event
            // still finds no game and is dropped.
            HFramework.Auth.InitAuth();
            Assert.ThrowsAny<Exception>(() => HCommon.Config.SetupCurrentGameConfig((GameConfig)null));
            HCommon.Analytics.LogCustomEvent("no_game", "a", "b");
            Assert.Empty(TestHost.Events("no_game"));
        }
    }
}
