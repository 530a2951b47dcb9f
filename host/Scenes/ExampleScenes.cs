// Places the objects of the example scenes "Example01", "Example02" and "CooldownEffect" (the UI extensions examples)
// in code, as Unity would load them: each scene's objects are built inactive with their serialized fields set, then
// activated together. The scroll views' cell template is an inactive object with an Animator, Text, Image and Button.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.UI.Extensions.Examples;

namespace Host
{
    partial class Scenes
    {
        static partial void PlaceExample(string name)
        {
            if (name != "Example01" && name != "Example02" && name != "CooldownEffect")
            {
                return;
            }
            var canvas = new GameObject("Canvas");
            canvas.SetActive(false);
            canvas.AddComponent<RectTransform>();
            canvas.AddComponent<Canvas>();
            if (name == "CooldownEffect")
            {
                var button = ExampleUiObject(canvas, "CooldownButton");
                button.AddComponent<Image>();
                var effect = ExampleUiObject(canvas, "CooldownEffect");
                effect.AddComponent<Image>();
                effect.AddComponent<CooldownEffect_SAUIM>().cooldown = button.AddComponent<CooldownButton>();
            }
            else
            {
                var scrollView = ExampleUiObject(canvas, "ScrollView");
                var controller = scrollView.AddComponent<ScrollPositionController>();
                var cell = ExampleUiObject(scrollView, "Cell");
                cell.SetActive(false);
                var animator = cell.AddComponent<Animator>();
                var text = ExampleUiObject(cell, "Message").AddComponent<Text>();
                Component view, cellScript;
                if (name == "Example01")
                {
                    cellScript = cell.AddComponent<Example01ScrollViewCell>();
                    view = scrollView.AddComponent<Example01ScrollView>();
                    SetField(new GameObject("Example01Scene").AddComponent<Example01Scene>(), "scrollView", view);
                }
                else
                {
                    cellScript = cell.AddComponent<Example02ScrollViewCell>();
                    SetField(cellScript, "image", cell.AddComponent<Image>());
                    SetField(cellScript, "button", cell.AddComponent<Button>());
                    view = scrollView.AddComponent<Example02ScrollView>();
                    SetField(new GameObject("Example02Scene").AddComponent<Example02Scene>(), "scrollView", view);
                }
                SetField(cellScript, "animator", animator);
                SetField(cellScript, "message", text);
                SetField(view, "scrollPositionController", controller);
                SetField(view, "cellBase", cell);
                SetField(view, "cellContainer", scrollView.transform);
            }
            canvas.SetActive(true);
        }

        /// <summary>A child UI object (with a RectTransform) of <paramref name="parent"/>.</summary>
        private static GameObject ExampleUiObject(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            go.AddComponent<RectTransform>();
            return go;
        }
    }
}
