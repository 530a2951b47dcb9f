/*
 * Loads example scenes with Host.Scenes.Place, drives them with EngineLoop, and checks the
 * scroll-view cells' text, animator time and selection colour and the cooldown mask's cut-off. The
 * constructor resets the engine loop and points H_DATA_DIR at a new temp folder, so each test
 * starts from an empty scene and its own data. Cells<T> collects the cell components in the scene
 * and sorts them by data index, which the ordered assertions rely on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI.Extensions;
using UnityEngine.UI.Extensions.Examples;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Examples
{
    /// <summary>The scroll-view example scenes and the cooldown effect, placed as the host loads them.</summary>
    public class ExamplesTests
    {
        public ExamplesTests()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("H_DATA_DIR", Directory.CreateTempSubdirectory().FullName);
        }

        private static void Load(string scene)
        {
            Host.Scenes.Place(scene);
            // A tenth of a second of frames lets the scene's start-up code run before anything is
            // inspected.
            EngineLoop.Run(0.1f);
        }

        /// <summary>The visible cells, in data order.</summary>
        private static T[] Cells<T>(Func<T, int> dataIndex) where T : Component
        {
            // The order FindObjectsOfType returns is not data order, so sorting by the given key
            // makes comparisons stable.
            return Object.FindObjectsOfType<T>().OrderBy(dataIndex).ToArray();
        }

        [Fact]
        public void Example01ShowsTheVisibleCellsAndScrubsThemByPosition()
        {
            Load("Example01");
            Assert.Equal(new[] { "Cell 0", "Cell 1", "Cell 2" }, Cells<Example01ScrollViewCell>(c => c.DataIndex).Select(c => c.GetComponentInChildren<UnityEngine.UI.Text>().text));

            // Scrolls to index 19 over half a second; running 0.6 s lets the move finish.
            Object.FindObjectOfType<ScrollPositionController>().ScrollTo(19, 0.5f);
            EngineLoop.Run(0.6f);
            var cells = Cells<Example01ScrollViewCell>(c => c.DataIndex);
            Assert.Equal(new[] { "Cell 17", "Cell 18", "Cell 19" }, cells.Select(c => c.GetComponentInChildren<UnityEngine.UI.Text>().text));
            // Cells 17 to 19 show animator times 0.1, 0.3 and 0.5, rising by 0.2 per cell and
            // ending at 0.5 on the target, rounded to three places.
            Assert.Equal(new[] { 0.1f, 0.3f, 0.5f }, cells.Select(c => (float)Math.Round(c.GetComponent<Animator>().PlayedNormalizedTime, 3)));
        }

        [Fact]
        public void Example02PressScrollsToTheCellAndOnlyTheSelectedCellIsMarked()
        {
            Load("Example02");
            // Looks the cell up afresh on every call rather than holding a component found
            // earlier.
            Func<int, Example02ScrollViewCell> cell = i => Cells<Example02ScrollViewCell>(c => c.DataIndex).Single(c => c.DataIndex == i);
            // Index 0 starts selected; its colour is the mark.
            Color mark = cell(0).GetComponent<UnityEngine.UI.Image>().color;
            Func<int[]> marked = () => Cells<Example02ScrollViewCell>(c => c.DataIndex).Where(c => c.GetComponent<UnityEngine.UI.Image>().color.Equals(mark)).Select(c => c.DataIndex).ToArray();
            Assert.Equal(new[] { 0 }, marked());

            // The selection mark moves to cell 2 at once, before any frame has run.
            Assert.True(EventSystem.Click(cell(2).gameObject));
            Assert.Equal(new[] { 2 }, marked());
            EngineLoop.Run(0.2f);
            // After 0.2 s the scroll is still under way, so the time lies between 0.51 and 0.89;
            // another 0.3 s settles it at 0.5.
            Assert.InRange(cell(2).GetComponent<Animator>().PlayedNormalizedTime, 0.51f, 0.89f);
            EngineLoop.Run(0.3f);
            Assert.Equal(0.5f, cell(2).GetComponent<Animator>().PlayedNormalizedTime, 3);

            // A zero duration moves the selection immediately, with no frame needed.
            Object.FindObjectOfType<ScrollPositionController>().ScrollTo(3, 0f);
            Assert.Equal(new[] { 3 }, marked());
        }

        [Fact]
        public void CooldownCutOffFollowsElapsedOverTimeout()
        {
            Load("CooldownEffect");
            EventSystem.Click(GameObject.Find("CooldownButton"));
            EngineLoop.Run(1.5f);
            // After 1.5 s the cut-off is near 0.5, matching a timeout near three seconds.
            Assert.InRange(Object.FindObjectOfType<SoftMaskScript>().CutOff, 0.48f, 0.52f);
        }

        [Fact]
        public void MissingCooldownButtonIsLogged()
        {
            var log = new List<string>();
            Application.LogCallback onLog = (message, stack, type) => log.Add(message);
            Application.logMessageReceived += onLog;
            // The component is added without a button assigned; a single 1/30 s step is enough for
            // it to log.
            new GameObject("Effect").AddComponent<CooldownEffect_SAUIM>();
            EngineLoop.Step(1f / 30f);
            Application.logMessageReceived -= onLog;
            Assert.Contains("Missing Cooldown Button assignment", log);
        }
    }
}
