using H.Common;
using H.Games.Ski2D.Auxiliaries;
using UnityEngine;

namespace H.Games.Ski2D.Gameconfig
{
    /// <summary>
    /// Gives the game's custom config, taken from the current game config on Awake.
    /// </summary>
    public class SkiGameConfigController : SkiSingleton<SkiGameConfigController>
    {
        [HideInInspector]
        public Ski2DCustomConfig gameConfig;

        private void Awake()
        {
            this.gameConfig = (Ski2DCustomConfig)HCommon.Config.GetGameConfig().CustomConfig;
        }
    }
}
