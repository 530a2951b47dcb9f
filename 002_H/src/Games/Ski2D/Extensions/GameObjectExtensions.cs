using UnityEngine;

namespace H.Games.Ski2D.Extensions
{
    /// <summary>
    /// GameObject helpers of the game.
    /// </summary>
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Puts the object and all of its children, inactive ones too, on the layer.
        /// </summary>
        public static void SetLayerInChildren(this GameObject gameObject, int layer)
        {
            foreach (Transform child in gameObject.GetComponentsInChildren<Transform>(true))
            {
                child.gameObject.layer = layer;
            }
        }
    }
}
