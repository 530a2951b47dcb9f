// Stand-in for the Unity engine API (UnityEngine.LayerMask): a fixed layer table (Default, TransparentFX, Ignore Raycast, Water, UI, Ski, TopCollider, Player, Enemy, Obstacle, Coin).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        private static readonly string[] Names = new string[32];

        static LayerMask()
        {
            Names[0] = "Default"; Names[1] = "TransparentFX"; Names[2] = "Ignore Raycast"; Names[4] = "Water"; Names[5] = "UI";
            Names[8] = "Ski"; Names[9] = "TopCollider"; Names[10] = "Player"; Names[11] = "Enemy"; Names[12] = "Obstacle"; Names[13] = "Coin";
        }

        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Names, layerName); }
    }
}
