/*
 * Places the personal-record marker and keeps it in step with bonus points. After the map size is
 * known, it stretches every child line to the map width and writes the translated best-score title
 * into every child TextMesh. It then listens to ScoreController.OnScoreExtraPoint and moves along
 * y by the distance each bonus is worth. It unsubscribes when destroyed.
 */
using DG.Tweening;
using H.Games.Ski2D.Auxiliaries;
using H.Games.Ski2D.Gameconfig;
using H.Games.Ski2D.Gameplay.Map;
using H.Games.Ski2D.Gameplay.Score;
using H.Games.Ski2D.Translations;
using System.Collections;
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Extras
{
    public class PersonalRecordBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Target height of the marker, accumulated across bonuses, so each new tween aims past the
        /// previous target rather than the partly tweened position.
        /// </summary>
        private float currentYPosition;
        [SerializeField]
        private const string PERSONAL_RECORD_KEY = "Personal Record: {0}";
        private SkiGameConfigController gameconfigController;

        private IEnumerator Start()
        {
            MapController mapController = SkiSingleton<MapController>.GetInstance();

            // Waits for MapController.CalculateOffsets, which sets SizeCalculated after computing
            // the map borders.
            yield return new WaitWhile(() => { return !mapController.SizeCalculated; } );

            float mapSize = mapController.RightMapBorder - mapController.LeftMapBorder;
            ScaleLines(mapSize);
            UpdateRecordTitles();

            gameconfigController = SkiSingleton<SkiGameConfigController>.GetInstance();
            ScoreController scoreController = SkiSingleton<ScoreController>.GetInstance();

            currentYPosition = transform.position.y;
            if (scoreController != null)
            {
                scoreController.OnScoreExtraPoint += OnScoreExtraPoint;
            }
        }

        private void ScaleLines(float size)
        {
            LineRenderer[] lines = GetComponentsInChildren<LineRenderer>();
            foreach (LineRenderer line in lines)
            {
                // Example: borders -6 and 6 give a size of 12, so the ends move to x -6 and 6
                // while each keeps its y.
                line.SetPosition(0, new Vector3(-size * 0.5f, line.GetPosition(0).y, 0));
                line.SetPosition(1, new Vector3(size * 0.5f, line.GetPosition(1).y, 0));
            }
        }

        private void OnScoreExtraPoint(float value)
        {
            // Score is |y| times PointsToMetersFactor plus the bonus, so dividing converts points
            // to distance. For example, 30 points at a factor of 10 move the target 3 units.
            currentYPosition += value / gameconfigController.gameConfig.PointsToMetersFactor;

            if (DOTween.IsTweening(transform))
            {
                // A running move is killed so the new tween starts from where the marker is now.
                transform.DOKill();
            }
            transform.DOMoveY(currentYPosition, 0.5f).SetEase(Ease.Linear);
        }

        private void UpdateRecordTitles()
        {
            string text = TranslatedText.GetTranslatedText(PERSONAL_RECORD_KEY);
            SkiGamestateController gamestate = SkiSingleton<SkiGamestateController>.GetInstance();
            // The "0" format rounds the best score to a whole number.
            text = string.Format(text, gamestate.gamestate.GetBestScore().ToString("0"));
            
            TextMesh[] texts = GetComponentsInChildren<TextMesh>();
            foreach(TextMesh t in texts)
            {
                t.text = text;
            }
        }

        private void OnDestroy()
        {
            ScoreController scoreController = SkiSingleton<ScoreController>.GetInstance();
            if (scoreController != null)
            {
                scoreController.OnScoreExtraPoint -= OnScoreExtraPoint;
            }
        }
    }
}
