using H.Common;
using H.Games.Ski2D.Auxiliaries;
using H.Games.Ski2D.Gameplay.Characters.Player;
using H.Games.Ski2D.Prefabs;
using UnityEngine;

namespace H.Games.Ski2D.Gameconfig
{
    /// <summary>
    /// The state of a Ski2D game: its save, its coins, the personal record line where the best
    /// score was reached, and the lost gameplay, which it hands to the framework once when the
    /// player dies, after raising and saving the best score.
    /// </summary>
    public class SkiGamestateController : SkiSingleton<SkiGamestateController>
    {
        [HideInInspector]
        public SkiGameSaveData gamestate;

        [SerializeField]
        private GameObject personalRecordPrefab;

        private bool isLost;

        private void Awake()
        {
            this.gamestate = HCommon.Save.GetLocalGameSave<SkiGameSaveData>();
        }

        /// <summary>
        /// The score is |y| times PointsToMetersFactor, so the best score lies at -best / factor;
        /// a game without a best score has no line.
        /// </summary>
        private void Start()
        {
            float bestScore = this.gamestate.GetBestScore();
            if (bestScore > 0)
            {
                float y = -bestScore / SkiGameConfigController.GetInstance().gameConfig.PointsToMetersFactor;
                GameplayPrefabs.GetInstance().SpawnObject(this.personalRecordPrefab, null, new Vector3(0f, y, 0f));
            }
        }

        /// <summary>
        /// Adds the coins to the game's wallet.
        /// </summary>
        public void AddCoins(int amount)
        {
            HCommon.Save.GetGameWallet().AddCurrency(amount);
        }

        private void Update()
        {
            PlayerBehaviour player = PlayerBehaviour.GetInstance();
            if (!this.isLost && player != null && player.IsDead)
            {
                this.isLost = true;
                this.gamestate.UpdateBestScore(HCommon.GameplayInterface.GetScore());
                this.gamestate.SaveLocally();
                HCommon.Game.GameplayLost();
            }
        }
    }
}
