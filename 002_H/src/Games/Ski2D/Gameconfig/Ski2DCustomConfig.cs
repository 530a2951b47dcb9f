using H.Framework.Config;
using UnityEngine;

namespace H.Games.Ski2D.Gameconfig
{
    /// <summary>
    /// The Ski2D settings held in the game config's custom slot.
    /// </summary>
    public class Ski2DCustomConfig : AbstractConfig
    {
        /// <summary>
        /// Score points a world unit skied down.
        /// </summary>
        [SerializeField]
        private float pointsToMetersFactor = 1f;

        public float PointsToMetersFactor
        {
            get { return pointsToMetersFactor; }
        }
    }
}
