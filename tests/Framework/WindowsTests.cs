/*
 * Drives the window system through host commands and checks what the player sees and what
 * analytics records. This covers the back-key quit prompt, the starting pause window, the result
 * window's continue and retry flow, window fades, scaling and sounds, the share screenshot and the
 * splash scene. Events reads analytics lines from the shared log starting at a given index, so
 * each test stores TestHost.Log.Count first and checks only what came after. Lose kills the skier
 * and steps frames until the result window exists.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using H.Common;
using H.Framework;
using H.Framework.Windows;
using H.Games.Ski2D.Gameplay.Characters.Player;
using H.Internal;
using H.Internal.Windows;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests.Framework
{
    public class WindowsTests
    {
        /// <summary>The analytics events logged since the given log line, as "name/st3".</summary>
        private static List<string> Events(int fromLine)
        {
            // Each line is split on spaces, so the third word is the event name. The st3 param, if
            // present, follows a slash; otherwise the entry ends with the slash, as in
            // "game_paused/".
            return TestHost.Log.Skip(fromLine).Where(l => l.StartsWith("[Log] [UnityAnalytics] "))
                .Select(l => l.Split(' ')[2] + "/" + Regex.Match(l, "st3=([a-z_]+)").Groups[1].Value).ToList();
        }

        private static T Find<T>(string name)
        {
            return GameObject.Find(name).GetComponent<T>();
        }

        private static GameObject Child(Component window, string name)
        {
            return window.transform.Find(name).gameObject;
        }

        private static int PlayingSfx()
        {
            // Counts playing sources whose names start with SFXSource, so a window's open or close
            // sound reads 1 while it plays and 0 after.
            return Object.FindObjectsOfType<AudioSource>().Count(s => s.name.StartsWith("SFXSource") && s.isPlaying);
        }

        /// <summary>The skier dies; the game reports the lost gameplay and the result window opens.</summary>
        private static WindowResult Lose()
        {
            PlayerBehaviour.GetInstance().IsDead = true;
            // FramesUntil gives up after about 3 s; if the window never opens, null is returned to
            // the caller.
            TestHost.FramesUntil(() => HFramework.Windows.GetWindow<WindowResult>() != null);
            return HFramework.Windows.GetWindow<WindowResult>();
        }

        [Fact]
        public void BackKeyAsksOnceToQuitTheGameAndClosesACloseableWindowFirst()
        {
            TestHost.Start();
            var log = TestHost.Log.Count;
            // The second press is expected not to open another prompt: Assert.Single below
            // requires exactly one WindowInfo.
            TestHost.Run("key Escape");
            TestHost.Run("key Escape");

            var info = Assert.Single(Object.FindObjectsOfType<WindowInfo>());
            Assert.Equal("QUIT", Child(info, "Title").GetComponent<Text>().text);
            Assert.Equal("ARE YOU SURE TO EXIT THE GAME?", Child(info, "Message").GetComponent<Text>().text);
            TestHost.Run("click No");
            // Choosing No logs the displayed and no events, neither with an st3 value.
            Assert.Equal(new[] { "game_exit_displayed/", "game_exit_no/" }, Events(log));
            TestHost.Frames(20);

            // With Settings and Leaderboards open over the pause window, one back press leaves
            // WindowPause on top and logs no new quit event, so the count stays 2.
            HFramework.Windows.OpenWindow(WindowType.Settings, false, -1);
            HFramework.Windows.OpenWindow(WindowType.Leaderboards, false, 0);
            TestHost.Run("key Escape");
            Assert.IsType<WindowPause>(HInternal.Windows.GetTopWindow());
            Assert.Equal(2, Events(log).Count);

            TestHost.Frames(20);
            TestHost.Run("key Escape");
            TestHost.Run("click Yes");
            Assert.Equal("game_exit_yes/", Events(log).Last());
            // In the game scene, Yes requests the quit at once; the next test shows the delayed
            // path outside it.
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void OutsideTheGameSceneYesEndsTheAppAndQuitsHalfASecondLater()
        {
            TestHost.Start();
            var appEnded = false;
            HCommon.App.OnAppEnd += () => appEnded = true;
            // Example01 replaces the game scene, so the prompt asks to exit the app instead of the
            // game.
            SceneManager.LoadScene("Example01");
            TestHost.Run("key Escape");
            var info = HFramework.Windows.GetWindow<WindowInfo>();
            Assert.Equal("ARE YOU SURE TO EXIT THE APP?", Child(info, "Message").GetComponent<Text>().text);

            // Yes raises OnAppEnd at once, but the quit request only appears within the following
            // 15 frames.
            TestHost.Run("click Yes");
            Assert.True(appEnded);
            Assert.False(Application.QuitRequested);
            TestHost.Frames(15);
            Assert.True(Application.QuitRequested);
        }

        [Fact]
        public void GameStartsOnTheStartingWindowThenPausesAndResumes()
        {
            TestHost.Start();
            var log = TestHost.Log.Count;
            var gameplayStarts = 0;
            HCommon.Game.OnGameplayStart += () => gameplayStarts++;
            var pause = HFramework.Windows.GetWindow<WindowPause>();
            Assert.True(pause.IsStartingWindow);
            Assert.False(Child(pause, "Background").activeSelf);
            Assert.False(Child(pause, "ResumeButton").activeSelf);

            // The start button closes the starting window and starts gameplay once. The later
            // pause and resume must not start it again, which the final count of 1 checks.
            TestHost.Run("click StartButton");
            Assert.Equal(1, gameplayStarts);
            Assert.Null(HFramework.Windows.GetWindow<WindowPause>());
            TestHost.Frames(10);

            TestHost.Run("click PauseButton");
            pause = HFramework.Windows.GetWindow<WindowPause>();
            Assert.False(pause.IsStartingWindow);
            Assert.Equal(HCommon.Config.GetGameConfig().BaseColor, Child(pause, "Background").GetComponent<Image>().color);
            Assert.Null(GameObject.Find("PauseButton"));
            Assert.Equal(0f, Time.timeScale);

            TestHost.Run("click ResumeButton");
            Assert.Equal(1f, Time.timeScale);
            Assert.NotNull(GameObject.Find("PauseButton"));
            Assert.Equal(new[] { "game_paused/", "game_resume/" }, Events(log));
            Assert.Equal(1, gameplayStarts);
        }

        [Fact]
        public void LostGameplayShowsTheResultWhoseContinueIsUsedOnceThenRetryRestarts()
        {
            TestHost.Start();
            var calls = new List<string>();
            HCommon.Game.OnGameContinue += () => calls.Add("continue");
            HCommon.Game.OnGameplayEnd += () => calls.Add("gameplay end");
            HCommon.Game.OnGameEnded += () => calls.Add("game end");
            HCommon.Game.OnGameStarted += () => calls.Add("game start");
            TestHost.Run("click StartButton");
            Lose();

            var config = HCommon.Config.GetGameConfig();
            // Score and best score are formatted with "0", so the texts show whole numbers.
            Assert.Equal(HCommon.GameplayInterface.GetScore().ToString("0"), Find<Text>("Score").text);
            Assert.Equal(HCommon.Save.GetLocalGameSave<GameSaveData>().GetBestScore().ToString("0"), Find<Text>("BestScore").text);
            Assert.Equal(config.ResultScreenColor, Find<Text>("BestScore").color);
            // No share button is shown while a continue is still on offer; it appears after the
            // second loss below.
            Assert.Null(GameObject.Find("ShareButton"));
            TestHost.Run("wait 1");
            // After 1 s the Fill image is expected to read between 0.6 and 0.75.
            Assert.InRange(Find<Image>("Fill").fillAmount, 0.6f, 0.75f);

            // A skipped ad earns no continue.
            Vungle.CompletedView = false;
            // With the view marked incomplete, the result window is still open 3.5 s later, so the
            // button can be tried again.
            TestHost.Run("click ContinueButton");
            TestHost.Run("wait 3.5");
            Assert.NotNull(HFramework.Windows.GetWindow<WindowResult>());
            Vungle.CompletedView = true;

            // A completed view grants the continue: the window closes and CanContinue turns false,
            // so one game allows one continue.
            TestHost.Run("click ContinueButton");
            TestHost.Run("wait 3.5");
            Assert.Null(HFramework.Windows.GetWindow<WindowResult>());
            Assert.False(HCommon.Game.CanContinue());
            TestHost.Run("wait 1");

            // Losing again directly after the used continue shows Share in place of Continue.
            HCommon.Game.GameplayLost();
            TestHost.Frames(1);
            Assert.Null(GameObject.Find("ContinueButton"));
            Assert.NotNull(GameObject.Find("ShareButton"));
            TestHost.Run("click RetryButton");
            TestHost.Frames(1);
            // Expected order: the one continue, then the retry ending the gameplay and the game
            // before a new game starts. The retry also restores CanContinue and the starting
            // window.
            Assert.Equal(new[] { "continue", "gameplay end", "game end", "game start" }, calls);
            Assert.True(HFramework.Windows.GetWindow<WindowPause>().IsStartingWindow);
            Assert.True(HCommon.Game.CanContinue());
        }

        [Fact]
        public void ResultClosedWithoutAContinueEndsTheGameplay()
        {
            TestHost.Start();
            var ends = 0;
            HCommon.Game.OnGameplayEnd += () => ends++;
            TestHost.Run("click StartButton");
            // Hiding the result without a continue does not end the gameplay at once;
            // OnGameplayEnd fires once within the next 15 frames.
            Lose().Hide();
            Assert.Equal(0, ends);
            TestHost.Frames(15);
            Assert.Equal(1, ends);
        }

        [Fact]
        public void OpeningButtonsLogOptionsAndRankWithTheScreenTheyAreOn()
        {
            TestHost.Start();
            var log = TestHost.Log.Count;
            // The st3 logged with each click follows the screen the button is on: menu before the
            // start, pause while paused and game_end on the result.
            TestHost.Run("click SettingsButton");
            Assert.Equal(WindowType.Settings, HFramework.Windows.GetTopWindow().Type);
            TestHost.Run("click LeaderboardsButton");
            Assert.Equal(WindowType.Leaderboards, HFramework.Windows.GetTopWindow().Type);

            TestHost.Run("click StartButton");
            TestHost.Frames(20);
            TestHost.Run("click PauseButton");
            TestHost.Run("click LeaderboardsButton");
            TestHost.Run("click ResumeButton");
            TestHost.Frames(20);
            Lose();
            TestHost.Run("click LeaderboardsButton");
            // From the result window the leaderboard opens as InGameLeaderboards rather than
            // Leaderboards.
            Assert.Equal(WindowType.InGameLeaderboards, HFramework.Windows.GetTopWindow().Type);
            Assert.Equal(new[] { "options_clicked/menu", "rank_clicked/menu", "rank_clicked/pause", "rank_clicked/game_end" },
                Events(log).Where(e => e.StartsWith("options") || e.StartsWith("rank")));
        }
        [Fact]
        public void WindowsFadeGrowFromAPointAndTheCameraFlashRunsInRealTime()
        {
            TestHost.Start();
            var pause = HFramework.Windows.GetWindow<WindowPause>();
            var group = pause.GetComponent<CanvasGroup>();
            // Right after Start the starting window is mid fade-in, at alpha 0.1 to 0.2. Ten
            // frames finish the fade, and Hide fades it out over about ten frames before it is
            // destroyed.
            Assert.InRange(group.alpha, 0.1f, 0.2f);
            TestHost.Frames(10);
            Assert.Equal(1f, group.alpha);
            pause.Hide();
            TestHost.Frames(5);
            Assert.InRange(group.alpha, 0.4f, 0.6f);
            TestHost.Frames(5);
            // This comparison uses Unity's overloaded equality, which is true once the object is
            // destroyed, though the reference is still held.
            Assert.True(pause == null);

            var settings = HFramework.Windows.OpenWindow(WindowType.Settings, false, -1);
            // Opening Settings plays one sound and grows the window from scale zero to one over 15
            // frames, by which time the sound has ended.
            Assert.Equal(1, PlayingSfx());
            Assert.Equal(Vector3.zero, settings.transform.localScale);
            TestHost.Frames(15);
            Assert.Equal(Vector3.one, settings.transform.localScale);
            Assert.Equal(0, PlayingSfx());
            // Hide at once makes the window non-interactable and stops its Animator. After 6
            // frames the close sound plays while the scale has barely shrunk, and the window is
            // gone within 15 more.
            settings.Hide();
            Assert.False(settings.GetComponent<CanvasGroup>().interactable);
            Assert.False(settings.GetComponent<Animator>().enabled);
            TestHost.Frames(6);
            Assert.Equal(1, PlayingSfx());
            Assert.InRange(settings.transform.localScale.x, 0.99f, 1f);
            TestHost.Frames(15);
            Assert.True(settings == null);

            // With time scale 0 the flash still fades and closes within about 35 frames, so its
            // timing does not depend on scaled time.
            Time.timeScale = 0;
            var flash = HFramework.Windows.OpenWindow(WindowType.CameraFlash, false, -1);
            TestHost.Frames(2);
            Assert.InRange(flash.GetComponent<Image>().canvasAlpha, 0.5f, 0.9f);
            TestHost.Frames(30);
            Assert.NotNull(HFramework.Windows.GetWindow<WindowCameraFlash>());
            TestHost.Frames(5);
            Assert.True(flash == null);
        }

        [Fact]
        public void CustomizationOpensWithTheLocalSaveAndShareWritesAndSharesAScreenshot()
        {
            TestHost.Start();
            TestHost.Run("click CustomizationButton");
            // Assert.Same requires the window to hold the very object the save service returns.
            Assert.Same(HCommon.Save.GetLocalGameSave<GameSaveData>(), HFramework.Windows.GetWindow<WindowCustomization>().Save);

            TestHost.Run("click StartButton");
            Lose();
            TestHost.Run("wait 3.5");
            TestHost.Run("click ShareButton");
            var path = Path.Combine(Application.persistentDataPath, "screenshot.png");
            // 0x89 is the first byte of the PNG signature, so a PNG file was written there.
            Assert.Equal(0x89, File.ReadAllBytes(path)[0]);
            Assert.Contains("[Log] NativeShare: shared " + path, TestHost.Log);
            // Sharing also opens the camera flash window.
            Assert.NotNull(HFramework.Windows.GetWindow<WindowCameraFlash>());
        }

        [Fact]
        public void SplashLoadsTheGameAdditivelyAndHidesOnTheNextGameStart()
        {
            var loads = new List<string>();
            // Zero frames are stepped here, so the sceneLoaded handler is attached before any
            // load. The splash scene loads singly, and the game scene is then added to it.
            TestHost.Start("Splash", 0);
            SceneManager.sceneLoaded += (scene, mode) => loads.Add(scene.name + " " + mode);
            TestHost.Frames(5);
            Assert.Equal(new[] { "Splash Single", "Ski2D Additive" }, loads);
            var animator = Find<Animator>("Splash");
            Assert.Equal("Idle", animator.PlayedStateName);
            Assert.Empty(animator.Triggers);

            TestHost.Run("click StartButton");
            // The splash stays on Idle through the first start. RestartGame sets its Hide trigger
            // on the next frame, and SplashCanvas disappears between 0.4 s and 0.6 s after that.
            HCommon.Game.RestartGame();
            TestHost.Frames(1);
            Assert.Equal(new[] { "Hide" }, animator.Triggers);
            TestHost.Run("wait 0.4");
            Assert.NotNull(GameObject.Find("SplashCanvas"));
            TestHost.Run("wait 0.2");
            Assert.Null(GameObject.Find("SplashCanvas"));
            Assert.True(HFramework.Windows.GetWindow<WindowPause>().IsStartingWindow);
        }
    }
}
