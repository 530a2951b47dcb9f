using H.Common;
using H.Games.Ski2D.Auxiliaries;
using H.Games.Ski2D.Gameplay.Characters;
using H.Games.Ski2D.Gameplay.Characters.Player;
using H.Games.Ski2D.Gameplay.Colliders;
using H.Games.Ski2D.Gameplay.Map;
using H.Games.Ski2D.Prefabs;
using UnityEngine;

namespace H.Games.Ski2D.Gameconfig
{
    /// <summary>
    /// The state of a Ski2D game: its save, its coins, the personal record line where the best
    /// score was reached, and the lost gameplay, which it hands to the framework once when the
    /// player dies, after raising and saving the best score, and again after a continue.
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
            HCommon.Game.OnGameContinue += this.OnGameContinue;
        }

        private void OnDestroy()
        {
            HCommon.Game.OnGameContinue -= this.OnGameContinue;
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
        /// Adds the coins to the game's wallet and shows them on the scene's coin counter.
        /// </summary>
        public void AddCoins(int amount)
        {
            HCommon.Save.GetGameWallet().AddCurrency(amount);
            DorraniaSoftCurrencyCounter counter = FindObjectOfType<DorraniaSoftCurrencyCounter>();
            if (counter != null)
            {
                counter.UpdateCounter();
            }
        }

        /// <summary>
        /// A continued game gets the skier back up where it crashed, inside the walls' inner range,
        /// after the respawn plow clears the view around it; the next crash loses the game again.
        /// </summary>
        private void OnGameContinue()
        {
            PlayerBehaviour player = PlayerBehaviour.GetInstance();
            MinMaxRange range = WallsCreator.GetInstance().innerSpawningRange;
            Vector3 point = player.GetComponent<CharacterCollisionController>().collisionPoint;
            player.Respawn(new Vector3(Mathf.Clamp(point.x, range.Min, range.Max), point.y, point.z));
            MapController map = MapController.GetInstance();
            CollidersUtility.RespawnPlow(map.BottomOfCameraView, map.TopOfCameraView);
            this.isLost = false;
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
