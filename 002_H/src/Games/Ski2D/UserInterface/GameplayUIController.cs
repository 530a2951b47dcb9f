using System.Collections;
using System.Collections.Generic;
using H.Common;
using H.Games.Ski2D.Auxiliaries;
using H.Games.Ski2D.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace H.Games.Ski2D.UserInterface
{
    /// <summary>
    /// The gameplay HUD: the score, the arrows warning of an enemy and the bonus text. It is the
    /// game's HCommon.GameplayInterface and follows the game's pause.
    /// </summary>
    public class GameplayUIController : SkiSingleton<GameplayUIController>, IGameplayInterface
    {
        [SerializeField]
        private GameObject hud;

        [SerializeField]
        private Text scoreField;

        [SerializeField]
        private Text bonusField;

        [SerializeField]
        private float bonusDuration = 1.5f;

        [SerializeField]
        private GameObject arrowPrefab;

        [SerializeField]
        private Font gameFont;

        private int score;

        /// <summary>
        /// Arrow rotations around z by the side the enemy comes from: the arrow points along the
        /// enemy's way in.
        /// </summary>
        private static readonly Dictionary<DirectionType, float> arrowAngles = new Dictionary<DirectionType, float>
        {
            { DirectionType.Top, 180f },
            { DirectionType.Left, -90f },
            { DirectionType.Right, 90f }
        };

        public bool IsPaused { get; private set; }

        private void Awake()
        {
            HCommon.GameplayInterface = this;
            HCommon.Game.OnGamePaused += this.OnGamePaused;
            HCommon.Game.OnGameContinue += this.OnGameContinue;
        }

        private void OnDestroy()
        {
            HCommon.Game.OnGamePaused -= this.OnGamePaused;
            HCommon.Game.OnGameContinue -= this.OnGameContinue;
        }

        private void OnGamePaused(bool isPaused, bool focusLost)
        {
            this.IsPaused = isPaused;
        }

        /// <summary>
        /// A continued game shows the HUD again that the result window hid.
        /// </summary>
        private void OnGameContinue()
        {
            this.hud.SetActive(true);
        }

        public float GetScore()
        {
            return this.score;
        }

        public void UpdateScore(int score)
        {
            this.score = score;
            this.scoreField.text = score.ToString();
        }

        public void Hide()
        {
            this.hud.SetActive(false);
        }

        public Font GetGameFont()
        {
            return this.gameFont;
        }

        /// <summary>
        /// Shows an arrow at the screen point, turned by the side the enemy comes from, for the
        /// duration.
        /// </summary>
        public void ShowArrow(Vector2 screenPoint, DirectionType direction, float duration)
        {
            GameObject arrow = Instantiate(this.arrowPrefab, this.hud.transform);
            arrow.transform.position = screenPoint;
            arrow.transform.rotation = Quaternion.Euler(0f, 0f, arrowAngles[direction]);
            Destroy(arrow, duration);
        }

        /// <summary>
        /// Shows the bonus text for bonusDuration; a new bonus restarts the time.
        /// </summary>
        public void ShowBonus(string text)
        {
            this.bonusField.text = text;
            this.bonusField.gameObject.SetActive(true);
            this.StopAllCoroutines();
            this.StartCoroutine(this.HideBonus());
        }

        private IEnumerator HideBonus()
        {
            yield return new WaitForSeconds(this.bonusDuration);
            this.bonusField.gameObject.SetActive(false);
        }
    }
}
