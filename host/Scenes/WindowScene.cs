// The first scene's windows, as its scene file would hold them: the windows module on the framework object with
// its window prefabs (inactive templates under the framework object, their serialized fields set), and the
// framework's HUD canvas with the pause button. Button presses reach the windows' public methods through the
// buttons' onClick, wired as the inspector's persistent listeners would be (they follow each cloned window); each
// button plays the tap sounds.
using System.Collections.Generic;
using H.Common;
using H.Framework.Windows;
using H.Internal.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds each window template under the framework object in turn, registering it in the
        /// module's list, then the HUD. The pause and result buttons name windows only by
        /// WindowType, so the templates for those types can be made further down.
        /// </summary>
        static partial void PlaceWindows(GameObject framework)
        {
            // WindowTemplate adds every template to this list after the list has been passed to
            // SetField for windowPrefabs.
            var prefabs = new List<Window>();
            SetField(framework.AddComponent<WindowsModule>(), "windowPrefabs", prefabs);

            var info = WindowTemplate<WindowInfo>(framework, prefabs, WindowType.Info);
            info.gameObject.AddComponent<CanvasGroup>();
            SetField(info, "titleField", UiObject(info, "Title").AddComponent<Text>());
            SetField(info, "messageField", UiObject(info, "Message").AddComponent<Text>());
            // The clicks reach WindowInfo's public No and Yes by name through PersistentClick, so
            // a missing or non-public method fails only when the button is clicked.
            ClickButton(UiObject(info, "No"), info, "No");
            ClickButton(UiObject(info, "Yes"), info, "Yes");

            var pause = WindowTemplate<WindowPause>(framework, prefabs, WindowType.Pause);
            SetField(pause, "animationTime", 0.3f);
            SetField(pause, "raycastBlocker", UiObject(pause, "RaycastBlocker").AddComponent<Image>());
            var background = UiObject(pause, "Background");
            pause.baseColorImages = new[] { background.AddComponent<Image>() };
            SetField(pause, "background", background);
            var start = UiObject(pause, "StartButton");
            // The start button gets its Image, StartButton and tap sounds but no Button or
            // PersistentClick, so no onClick call is wired for it here; it starts inactive.
            start.AddComponent<Image>();
            start.AddComponent<StartButton>();
            start.AddComponent<DorraniaButtonSoundBehaviour>();
            start.SetActive(false);
            SetField(pause, "resumeFullScreenButton", start);
            var resume = UiObject(pause, "ResumeButton");
            pause.secondColorImages = new[] { resume.AddComponent<Image>() };
            // The argument is true: if ResumeButton.Resume takes one parameter, a click calls
            // Resume(true); if it takes none, the flag is dropped.
            ClickButton(resume, resume.AddComponent<ResumeButton>(), "Resume", true);
            SetField(pause, "resumeButton", resume);
            OpeningButton(pause, "SettingsButton", WindowType.Settings);
            OpeningButton(pause, "LeaderboardsButton", WindowType.Leaderboards);
            var customization = UiObject(pause, "CustomizationButton");
            // CustomizationMark is a child of the button, not of the window, because its parent is
            // the button's transform.
            ClickButton(customization, customization.AddComponent<CustomizationOpeningButton>(), "OpenCustomization");
            UiObject(customization.transform, "CustomizationMark").AddComponent<CustomizationAvailableMark>();

            var result = WindowTemplate<WindowResult>(framework, prefabs, WindowType.Result);
            SetField(result, "animationTime", 0.3f);
            SetField(result, "baseColorImages", new[] { UiObject(result, "Background").AddComponent<Image>() });
            var score = UiObject(result, "Score").AddComponent<Text>();
            var bestScore = UiObject(result, "BestScore").AddComponent<Text>();
            SetField(result, "currentScoreField", score);
            SetField(result, "bestScoreField", bestScore);
            SetField(result, "resultScreenColorTexts", new[] { score, bestScore });
            SetField(result, "resultScreenColorImages", new Image[0]);
            var share = UiObject(result, "ShareButton");
            ClickButton(share, share.AddComponent<ShareButton>(), "Share");
            // The share button is wired like the others but starts inactive; the continue button
            // holds it through shareButton.
            share.SetActive(false);
            var continueObject = UiObject(result, "ContinueButton");
            var continueButton = continueObject.AddComponent<ContinueButton>();
            ClickButton(continueObject, continueButton, "Continue");
            // Fill, Border and Icon hang under the continue button's object, because UiObject
            // takes the component's transform.
            SetField(continueButton, "fillInImage", UiObject(continueButton, "Fill").AddComponent<Image>());
            SetField(continueButton, "continueBorders", new[] { UiObject(continueButton, "Border").AddComponent<Image>() });
            SetField(continueButton, "continueIcon", UiObject(continueButton, "Icon").AddComponent<Image>());
            SetField(continueButton, "shareButton", share);
            var retry = UiObject(result, "RetryButton");
            ClickButton(retry, retry.AddComponent<RestartGameButton>(), "Retry");
            // This leaderboards button opens InGameLeaderboards, while the pause window's button
            // opens Leaderboards.
            OpeningButton(result, "LeaderboardsButton", WindowType.InGameLeaderboards);

            foreach (var type in new[] { WindowType.Settings, WindowType.Leaderboards, WindowType.InGameLeaderboards, WindowType.Customization })
            {
                // Customization gets WindowCustomization and the other three share
                // WindowFromPoint. Each gets a CanvasGroup, an Animator with no controller set
                // here, and CloseableWindow.
                var window = type == WindowType.Customization ? WindowTemplate<WindowCustomization>(framework, prefabs, type) : WindowTemplate<WindowFromPoint>(framework, prefabs, type);
                window.gameObject.AddComponent<CanvasGroup>();
                window.gameObject.AddComponent<Animator>();
                window.gameObject.AddComponent<CloseableWindow>();
            }
            WindowTemplate<WindowCameraFlash>(framework, prefabs, WindowType.CameraFlash);

            // The HUD is not a template and is not deactivated here; its pause button calls
            // PauseButton.PauseGame on click.
            var hud = UiObject(framework.transform, "HUD");
            hud.AddComponent<Canvas>();
            var pauseButton = UiObject(hud.transform, "PauseButton");
            pauseButton.AddComponent<Image>();
            ClickButton(pauseButton, pauseButton.AddComponent<PauseButton>(), "PauseGame");
        }

        /// <summary>An inactive window template named "Window" + its type, listed in the module's prefabs.</summary>
        private static T WindowTemplate<T>(GameObject framework, List<Window> prefabs, WindowType type) where T : Window
        {
            var go = UiObject(framework.transform, "Window" + type);
            // Deactivating the object before AddComponent stops the window's Awake from running on
            // the template, and likewise the Awake of every PersistentClick added under it. Those
            // run when an instance is activated.
            go.SetActive(false);
            var window = go.AddComponent<T>();
            SetField(window, "type", type);
            prefabs.Add(window);
            return window;
        }

        /// <summary>
        /// Any Component is accepted because a Transform's transform is itself, so windows and
        /// transforms can both be parents. The object is parented first, and adding RectTransform
        /// then swaps its plain Transform for a RectTransform under that parent.
        /// </summary>
        private static GameObject UiObject(Component parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            go.AddComponent<RectTransform>();
            return go;
        }

        /// <summary>
        /// Adds a named child whose WindowOpeningButton holds the type, and whose click calls
        /// OpenWindow on it.
        /// </summary>
        private static void OpeningButton(Component window, string name, WindowType type)
        {
            var go = UiObject(window, name);
            var opening = go.AddComponent<WindowOpeningButton>();
            SetField(opening, "type", type);
            ClickButton(go, opening, "OpenWindow");
        }

        /// <summary>A Button with the tap sounds whose onClick calls the target's public method, with a bool argument when it takes one.</summary>
        private static void ClickButton(GameObject go, Component target, string method, bool argument = false)
        {
            // Button comes before PersistentClick because PersistentClick's Awake looks it up. On
            // an active object that Awake runs inside AddComponent, before target and method are
            // set, which works because Call reads them only on a click.
            go.AddComponent<Button>();
            go.AddComponent<DorraniaButtonSoundBehaviour>();
            var call = go.AddComponent<PersistentClick>();
            call.target = target;
            call.method = method;
            call.argument = argument;
        }

        /// <summary>
        /// Stands in for a Button's persistent onClick listener from the scene file: its fields are cloned with the
        /// window, and each instance adds the call to its own Button when it wakes.
        /// </summary>
        private class PersistentClick : MonoBehaviour
        {
            /// <summary>
            /// Instantiate copies these public fields, and it remaps a target inside the cloned
            /// window to the clone's component, so each copy calls its own window.
            /// </summary>
            public Component target;
            public string method;
            public bool argument;

            private void Awake()
            {
                GetComponent<Button>().onClick.AddListener(Call);
            }

            private void Call()
            {
                // GetMethod with a name alone finds only public methods. It gives null when none
                // matches, so Invoke then throws, and an overloaded name throws
                // AmbiguousMatchException. A method with parameters is passed the single bool, so
                // it must take exactly one bool.
                var info = target.GetType().GetMethod(method);
                info.Invoke(target, info.GetParameters().Length == 0 ? null : new object[] { argument });
            }
        }
    }
}
