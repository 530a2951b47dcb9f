/*
 * Checks what the host's show command prints: the running score line during gameplay, then, after
 * the skier dies, the time scale, the pause button and the result window's score texts and
 * buttons, in that order. Show captures the output by pointing Console.Out at a StringWriter
 * around a single command and splitting the captured text into non-empty lines.
 */
using System;
using System.IO;
using H.Common;
using H.Games.Ski2D.Gameplay.Characters.Player;
using Xunit;

namespace Tests.Framework
{
    public class HostCommandsTests
    {
        /// <summary>The lines the host's "show" command prints.</summary>
        private static string[] Show()
        {
            var screen = new StringWriter();
            var console = Console.Out;
            // The previous writer is put back right after the command, so later output reaches the
            // real console again.
            Console.SetOut(screen);
            TestHost.Run("show");
            Console.SetOut(console);
            return screen.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void ShowPrintsTheScoreThenTheResultWindowsTextsAndButtons()
        {
            TestHost.Start();
            TestHost.Run("click StartButton");
            TestHost.Run("wait 1");
            Assert.Contains("[Screen] ScoreText: " + HCommon.GameplayInterface.GetScore(), Show());

            PlayerBehaviour.GetInstance().IsDead = true;
            TestHost.Run("wait 1");
            var score = HCommon.GameplayInterface.GetScore().ToString("0");
            Assert.Equal(new[]
            {
                "[Screen] time scale 1", "[Screen] button PauseButton", "[Screen] Score: " + score, "[Screen] BestScore: " + score,
                "[Screen] button ContinueButton", "[Screen] button RetryButton", "[Screen] button LeaderboardsButton"
            }, Show());
        }
    }
}
