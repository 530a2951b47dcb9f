// The Ski2D scene's extras, as its scene file would hold them: a start hint just below the skier that hides once the
// skier passes it, and in the fight prefab a dust cloud whose animation runs at a changing speed and a piece that
// flies off when the fight is spawned. Blank placeholders, like the rest of the scene.
using H.Games.Ski2D.Auxiliaries;
using H.Games.Ski2D.Gameplay.Extras;
using H.Games.Ski2D.Gameplay.Physics;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        private static void PlaceSkiExtras(GameObject slope, GameObject fight)
        {
            SkiObject("StartHint", slope, new Vector3(0f, -1f, 0f)).AddComponent<ObjectHiderAfterPlayerMove>();
            AnimatorSpeedRandomizer cloud = SkiObject("Cloud", fight, Vector3.zero).AddComponent<AnimatorSpeedRandomizer>();
            SetField(cloud, "stepsDurationRange", new MinMaxRange(0.2f, 0.5f));
            SetField(cloud, "speedRange", new MinMaxRange(0.8f, 1.5f));
            GameObject piece = SkiObject("Piece", fight, Vector3.zero);
            piece.AddComponent<Rigidbody2D>().gravityScale = 0f;
            ForceAdder forceAdder = piece.AddComponent<ForceAdder>();
            SetField(forceAdder, "xRange", new MinMaxRange(-60f, 60f));
            SetField(forceAdder, "yRange", new MinMaxRange(30f, 90f));
            SetField(forceAdder, "angularRange", new MinMaxRange(-360f, 360f));
        }
    }
}
