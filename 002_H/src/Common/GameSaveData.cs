using H.Framework;
using UnityEngine;

namespace H.Common
{
    /// <summary>
    /// A game's own save, described in its GameConfig; a game derives from it for more data.
    /// </summary>
    public class GameSaveData : AbstractSaveData
    {
        [SerializeField]
        protected float bestScore;

        public override bool IsLocal
        {
            get { return true; }
        }

        public float GetBestScore()
        {
            return bestScore;
        }

        /// <summary>
        /// Keeps the better of the two best scores.
        /// </summary>
        public override void MergeSave(AbstractSaveData mergeWith)
        {
            bestScore = Mathf.Max(bestScore, ((GameSaveData)mergeWith).bestScore);
        }

        public override void SaveLocally()
        {
            HFramework.PlayerSave.SaveLocally(this);
        }
    }
}
