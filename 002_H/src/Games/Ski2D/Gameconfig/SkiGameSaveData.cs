using H.Common;
using UnityEngine;

namespace H.Games.Ski2D.Gameconfig
{
    /// <summary>
    /// The Ski2D game save: the game's save with a best score that the game raises.
    /// </summary>
    public class SkiGameSaveData : GameSaveData
    {
        /// <summary>
        /// Keeps the better of the best score and the score.
        /// </summary>
        public void UpdateBestScore(float score)
        {
            bestScore = Mathf.Max(bestScore, score);
        }
    }
}
