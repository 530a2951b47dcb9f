using H.Common;
using H.Games.Ski2D.Auxiliaries;
using H.Games.Ski2D.Gameconfig;
using H.Games.Ski2D.Gameplay.Characters.Player;
using UnityEngine;
using UnityEngine.Events;

namespace H.Games.Ski2D.Gameplay.Score
{
    /// <summary>
    /// This class calculates the score points related to the traveled meters
    /// </summary>
    public class ScoreController : SkiSingleton<ScoreController>, IPlayerSetter
    {
        /// <summary>
        /// Found lazily by type, so it stays null until a counter exists in the scene.
        /// </summary>
        private GameObject softCurrencyView;

        private Ski2DCustomConfig gameConfig;
        private PlayerBehaviour playerBehaviour;
        private PlayerMovement playerMovement;

        public GameObject[] bonusGatePrefabs;
        [SerializeField]
        private float bonusGateSpawningChance;
        public GameObject coinPrefab;
        [SerializeField]
        private float coinSpawningChance;
        [SerializeField]
        private float scoreFactorOnBoost = 1.0f;
        private float bonusScore;

        private float currentScore;

        public GameObject SoftCurrencyView
        {
            get
            {
                TryFindSoftCurrencyView();
                return softCurrencyView;
            }
        }

        [HideInInspector]
        public UnityAction<float> OnScoreExtraPoint;

        /// <summary>
        /// The current points on the run considering BonusScore and playerPositon
        /// </summary>
        public int CurrentScore
        {
            get
            {
                // Distance points and bonus points are combined before rounding.
                return Mathf.RoundToInt(currentScore + bonusScore);
            }
        }

        private void Start()
        {
            gameConfig = SkiGameConfigController.GetInstance().gameConfig;

            if (!IsPlayerSet)
            {
                PlayerBehaviour player = PlayerBehaviour.GetInstance();
                SetPlayer(player);
            }

            TryFindSoftCurrencyView();
        }

        private void TryFindSoftCurrencyView()
        {
            if (softCurrencyView == null)
            {
                DorraniaSoftCurrencyCounter counter = FindObjectOfType<DorraniaSoftCurrencyCounter>();
                if (counter != null)
                {
                    softCurrencyView = counter.gameObject;
                }
            }
        }

        public bool IsPlayerSet
        {
            get
            {
                return playerBehaviour != null && !object.ReferenceEquals(playerBehaviour.gameObject, null);
            }
        }

        public void SetPlayer(PlayerBehaviour playerBehaviour)
        {
            this.playerBehaviour = playerBehaviour;

            playerMovement = playerBehaviour.GetComponent<PlayerMovement>();
        }

        private void Update()
        {
            if (!IsPlayerSet)
            {
                // Search player
                PlayerBehaviour player = PlayerBehaviour.GetInstance();
                if (player == null)
                {
                    // It has not been possible for some reason
                    return;
                }
                else
                {
                    SetPlayer(player);
                }

            }
            // Score stops changing while the player is dead.
            if (playerBehaviour.IsDead)
            {
                // If the player is dead do not update score
                return;
            }
            CalculateScorePoints();
        }

        private void CalculateScorePoints()
        {
            if (gameConfig == null)
            {
                gameConfig = SkiGameConfigController.GetInstance().gameConfig;
            }

            // Abs makes the downhill distance positive, since y decreases along the run.
            SetPoints(Mathf.Abs(playerBehaviour.transform.position.y * gameConfig.PointsToMetersFactor));
        }

        /// <summary>
        /// Set the points related to traveled meters
        /// This is recalled when the penguin boost system is activated
        /// </summary>
        /// <param name="scoreValue"></param>
        public void SetPoints(float scoreValue)
        {
            // The difference is taken before overwriting, so the boost bonus applies only to the
            // newly gained points.
            float difference = scoreValue - currentScore;
            currentScore = scoreValue;

            if (!IsPlayerSet)
            {
                PlayerBehaviour player = PlayerBehaviour.GetInstance();
                if (player == null)
                {
                    // It has not been possible for some reason
                    return;
                }
                else
                {
                    SetPlayer(player);
                }
            }
            
            // Example: with a factor of 1.5 and a gain of 20, a bonus of 10 is added; losses never
            // add a bonus.
            if(scoreFactorOnBoost > 1.0f && difference > 0 && playerMovement.IsBoostEnabled)
            {
                // The boost is increment the score factor, so we add this to the bonus score
                AddBonusScore((scoreFactorOnBoost - 1.0f) * difference);
            }

            UpdateScoreView();
        }

        /// <summary>
        /// Set the points related to bonus estructures
        /// Like coins, bonus gears,...
        /// </summary>
        /// <param name="value"></param>
        public void AddBonusScore(float value)
        {
            bonusScore += value;
            // Listeners such as the personal-record line react to each bonus amount, not to the
            // running total.
            if(OnScoreExtraPoint != null)
            {
                OnScoreExtraPoint.Invoke(value);
            }
        }

        // To update the score view with the new value
        private void UpdateScoreView()
        {
            HCommon.GameplayInterface.UpdateScore(CurrentScore);
        }

        public bool ShouldSpawnBonusGate()
        {
            // Gates never spawn until more than 15 distance points have been reached.
            return currentScore > 15 && Mathematica.IsInRandomRoll(bonusGateSpawningChance);
        }

        public bool ShouldSpawnCoin()
        {
            return Mathematica.IsInRandomRoll(coinSpawningChance);
        }

        private void OnSaveUpdate()
        {

        }
    }
}
