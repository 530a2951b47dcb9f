/*
 * Runs one collectible coin. On start it clamps its x into the walls' inner spawning range, then
 * removes itself if it overlaps any object without the NotDestroyableOnRespawnPlow marker. When
 * the player enters its trigger it adds one coin to the game state and plays the collect sound. It
 * then flies toward a point past the top-right screen corner while its sprite flips. When that
 * sequence completes, it shakes the soft currency counter, clears its collected flag and goes back
 * to the pool or is destroyed. The flag blocks a second collection while the flight is running.
 */
using DG.Tweening;
using H.Games.Ski2D.Auxiliaries;
using H.Games.Ski2D.Gameconfig;
using H.Games.Ski2D.Gameplay.Cameras;
using H.Games.Ski2D.Gameplay.Colliders.Specials;
using H.Games.Ski2D.Gameplay.Score;
using H.Games.Ski2D.Gameplay.Sounds;
using H.Games.Ski2D.Prefabs;
using H.Games.Ski2D.Tags;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace H.Games.Ski2D.Gameplay.Colliders.Objects
{
    public class CoinBehaviour : BasicCollider
    {
        private SkiGamestateController gamestateController;
        private Camera mainCamera;
        /// <summary>
        /// Holds the current collect tween, so a new collection or OnDestroy can kill one that is
        /// still running.
        /// </summary>
        private Sequence animationSequence;
        /// <summary>
        /// Set on collection and cleared only in the completion callback, so a pooled coin can be
        /// collected again after it respawns.
        /// </summary>
        private bool isCollected;
        /// <summary>
        /// Looks up the singleton on first use and caches it for later calls.
        /// </summary>
        private SkiGamestateController GamestateController
        {
            get
            {
                if (gamestateController == null)
                {
                    gamestateController = SkiSingleton<SkiGamestateController>.GetInstance();
                }
                return gamestateController;
            }
        }

        protected override void OnStart()
        {
            TryFindMainCamera();
            // Clamping runs before the overlap test, so the test checks the coin at its final
            // position.
            MoveCoin();

            // Do not set the gameobject colliders in the same place where no-pooled objects
            // Because in that way when the pack that contains this object has been stored in the pool,
            // and next will be spawned, this object will instance because the "OverlapedCollidersDetecting"
            if (ShouldDestroyCoin())
            {
                CollidersUtility.DestroyOrStoreInPool(gameObject);
            }
        }

        private void TryFindMainCamera()
        {
            if (mainCamera == null)
            {
                mainCamera = SkiSingleton<GameplayCamera>.GetInstance().GetComponent<Camera>();
            }
        }

        /// <summary>
        /// Clamps only x. For example, a range of -4..4 moves a coin at x 5.3 to x 4 and leaves y
        /// and z unchanged.
        /// </summary>
        private void MoveCoin()
        {
            WallsCreator wallsCreator = SkiSingleton<WallsCreator>.GetInstance();
            bool inRange = wallsCreator.innerSpawningRange.IsInRange(transform.position.x);
            if (!inRange)
            {
                // Move the coin to be inside of the range
                transform.position = new Vector3(
                    Mathf.Clamp(transform.position.x, wallsCreator.innerSpawningRange.Min, wallsCreator.innerSpawningRange.Max),
                    transform.position.y, 
                    transform.position.z
                );
            }
        }

        /// <summary>
        /// Returns true as soon as one overlapping object lacks the marker. With no overlaps, or
        /// only marked ones, the coin stays.
        /// </summary>
        private bool ShouldDestroyCoin()
        {
            IEnumerable<GameObject> overlappingColliders = CollidersUtility.GetOverlapedColliders(gameObject);
            foreach (GameObject obj in overlappingColliders)
            {
                NotDestroyableOnRespawnPlow dontDestroyScript = obj.GetComponent<NotDestroyableOnRespawnPlow>();
                if (dontDestroyScript == null)
                {
                    return true;
                }
            }
            return false;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (isCollected) return;

            if (!CollidersUtility.IsCollidingPlayer(other)) return;

            GamestateController.AddCoins(1);
            PlaySound();
            PlayCollectAnimation();

            isCollected = true;
        }

        private void PlaySound()
        {
            SkiSingleton<SoundsController>.GetInstance().PlaySound(SoundType.CoinCollect);
        }

        private void PlayCollectAnimation()
        {
            TryFindMainCamera();
            const float MULTIPLIER = 0.3f; // This to obtain the screen in case the canvas is scaled (by adding this part to the screen size)
            // Example: a 1080-pixel-wide screen gives a 324-pixel margin, so the target screen
            // point is (1404, Screen.height + 324), beyond the top-right corner.
            float offscreenMargin = Screen.width * MULTIPLIER;
            // Using the camera's negated z as the depth puts the target at the camera's distance
            // from the z = 0 plane.
            Vector3 targetPosition = mainCamera.ScreenToWorldPoint(new Vector3(Screen.width + offscreenMargin, Screen.height + offscreenMargin, -mainCamera.transform.position.z));
            // Reparenting keeps the world position and makes the coin ride with the camera. The
            // local move below then reaches the same screen corner even while the camera moves.
            transform.SetParent(mainCamera.transform);

            SpriteRenderer renderer = GetComponentInChildren<SpriteRenderer>();
            GameObject sprite = renderer == null ? gameObject : renderer.gameObject;
            // Only the sprite object moves to the layer named for LayersType.TopCollider. When
            // there is no child SpriteRenderer, the coin itself moves.
            sprite.layer = LayerMask.NameToLayer(LayersManager.layers[LayersType.TopCollider]);

            // Kills any earlier sequence that is still playing, without completing it, so its
            // callback does not also pool the coin.
            TryStopAnimationSequence();

            animationSequence = DOTween.Sequence();
            // The target is converted into the camera's local space because the coin is now the
            // camera's child.
            animationSequence.Append(transform.DOLocalMove(mainCamera.transform.InverseTransformPoint(targetPosition), 1.0f).SetEase(Ease.InSine));
            // Six 0.2 s yoyo loops squeeze the sprite's x scale to 0.15 and back three times, 1.2
            // s in all. The even loop count ends at the original scale, and the sequence lasts 1.2
            // s, longer than the 1 s move.
            animationSequence.Join(sprite.transform.DOScale(new Vector3(0.15f, 1, 1), 0.2f).SetEase(Ease.InSine).SetLoops(6, LoopType.Yoyo));

            ScoreController scoreController = SkiSingleton<ScoreController>.GetInstance();    // To animate the coin score field
            GameObject coinField = scoreController.SoftCurrencyView;
            // Falls back to the ScoreController's own object when no soft currency counter is
            // found.
            if (coinField == null)
            {
                coinField = scoreController.gameObject;
            }
            animationSequence.OnComplete(delegate
            {
                if (coinField != null)
                {
                    // Skipping the shake while the field is already tweening keeps several
                    // collected coins from stacking shakes on it.
                    if (!DOTween.IsTweening(coinField.transform))
                    {
                        coinField.transform.DOShakeScale(1.5f, 0.5f, 10, 90).OnComplete(delegate
                        {
                            // Restores the field's scale once the shake has finished.
                            coinField.transform.localScale = Vector3.one;
                        });
                    }
                }

                // Cleared before pooling so a reused instance starts out uncollected.
                isCollected = false;
                CollidersUtility.DestroyOrStoreInPool(gameObject);
            });
            animationSequence.Play();
        }

        private void OnDestroy()
        {
            TryStopAnimationSequence();
        }

        private void TryStopAnimationSequence()
        {
            // Only a playing sequence is killed. Kill(false) drops it without running its
            // OnComplete callback.
            if (animationSequence != null && animationSequence.IsPlaying())
            {
                animationSequence.Kill(false);
                animationSequence = null;
            }
        }

    }
}
