/*
 * Tests the skiing game on the scene the host loads, seeded through UNITY_RANDOM_SEED so that runs
 * repeat. Ski starts the program and the gameplay, and copies prefab templates, found beside the
 * coin prefab, into the slope's middle group to set up collisions on demand. The tests check
 * downhill speed and steering, that collisions count only during play, the speed clamps, what each
 * obstacle does in a crash, how a continue gets the skier up, the best score kept across a
 * restart, and the fight two colliding skiers fall into.
 */
using System.Linq;
using H.Common;
using H.Framework;
using H.Games.Ski2D.Enums;
using H.Games.Ski2D.Gameconfig;
using H.Games.Ski2D.Gameplay.Characters;
using H.Games.Ski2D.Gameplay.Characters.Enemy;
using H.Games.Ski2D.Gameplay.Characters.Player;
using H.Games.Ski2D.Gameplay.Characters.Player.Items;
using H.Games.Ski2D.Gameplay.Score;
using H.Games.Ski2D.Prefabs;
using H.Internal.Windows;
using Tests.Framework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Games
{
    /// <summary>The game scene as the host places it, and its prefab templates.</summary>
    internal static class Ski
    {
        /// <summary>Starts the program, which loads the game scene, with a seeded random.</summary>
        public static void Start(int seed = 1)
        {
            // The variable is set only around TestHost.Start, so only this start sees the seed and
            // later starts are not seeded unless asked.
            System.Environment.SetEnvironmentVariable("UNITY_RANDOM_SEED", seed.ToString());
            TestHost.Start();
            System.Environment.SetEnvironmentVariable("UNITY_RANDOM_SEED", null);
        }

        /// <summary>Starts the game scene and its gameplay (the start button's call).</summary>
        public static PlayerBehaviour Play(int frames, int seed = 1)
        {
            Start(seed);
            HCommon.Game.GameplayStart();
            TestHost.Frames(frames);
            return PlayerBehaviour.GetInstance();
        }

        public static GameObject Template(string name)
        {
            // Templates are siblings of the coin prefab, looked up by name under its parent; an
            // unknown name leaves Find with null, and reading .gameObject on it throws.
            return ScoreController.GetInstance().coinPrefab.transform.parent.Find(name).gameObject;
        }

        /// <summary>A copy of the template at the position, in the slope's middle group unless another parent is given.</summary>
        public static GameObject Put(string name, Vector3 position, Transform parent = null)
        {
            // The template itself stays in place; each call instantiates a new copy at the
            // position with no rotation.
            return Object.Instantiate(Template(name), position, Quaternion.identity, parent ?? GameplayPrefabs.GetInstance().CurrentMiddleGroup.transform);
        }
    }

    public class SkierTests
    {
        [Fact]
        public void SkierGoesDownhillSteersOnTapDriftsAndScores()
        {
            // After 30 frames the vertical speed lies between -9 and -3.1, the skier moves right
            // and View faces along the velocity. The score tracks the distance fallen, -y, from 1
            // below it to 0.5 above.
            PlayerBehaviour player = Ski.Play(30);
            Rigidbody2D body = player.GetComponent<Rigidbody2D>();
            Assert.InRange(body.velocity.y, -9f, -3.1f);
            Assert.True(body.velocity.x > 0);
            Assert.True(player.transform.Find("View").rotation == Quaternion.LookRotation(body.velocity, player.transform.right));
            Assert.InRange(HCommon.GameplayInterface.GetScore(), -player.transform.position.y - 1f, -player.transform.position.y + 0.5f);

            float speed = body.velocity.y;
            // A tap switches to MoveLeft, which slows the descent, so velocity.y rises toward
            // zero, and emits 7 snow particles on the right side only.
            TestHost.Run("tap");
            Assert.Equal(MovementType.MoveLeft, player.movement.movementType);
            Assert.True(body.velocity.y > speed);
            Assert.Equal(0, player.view.leftSnowEffectParticles[0].EmittedCount);
            Assert.Equal(7, player.view.rightSnowEffectParticles[0].EmittedCount);

            // A tree on the skier kills it within 12 frames. The score stops once the skier is
            // dead: the value read 2 frames after the tree is placed is unchanged 10 frames on.
            Ski.Put("Tree", player.transform.position);
            TestHost.Frames(2);
            float score = HCommon.GameplayInterface.GetScore();
            TestHost.Frames(10);
            Assert.True(player.IsDead);
            Assert.Equal(score, HCommon.GameplayInterface.GetScore());
        }

        [Fact]
        public void CollisionsCountOnlyAfterTheStartAndBeforeDeath()
        {
            Ski.Start();
            PlayerBehaviour player = PlayerBehaviour.GetInstance();
            // Before GameplayStart a tree at the origin does not kill the skier.
            Ski.Put("Tree", Vector3.zero);
            TestHost.Frames(2);
            Assert.False(player.IsDead);

            HCommon.Game.GameplayStart();
            TestHost.Frames(10);
            Ski.Put("Stone", player.transform.position);
            TestHost.Frames(2);
            // The first crash records the collision point. A later wall hit on the dead skier must
            // not move it, and the stone leaves the body still moving.
            Vector3 point = player.GetComponent<CharacterCollisionController>().collisionPoint;
            Assert.True(player.IsDead);

            TestHost.Frames(10);
            Ski.Put("Wall", player.transform.position);
            TestHost.Frames(2);
            Assert.Equal(point, player.GetComponent<CharacterCollisionController>().collisionPoint);
            Assert.NotEqual(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);
        }

        [Fact]
        public void VerticalSpeedIsClampedAndDriftBrakesUnlessBoosting()
        {
            PlayerBehaviour player = Ski.Play(1);
            Rigidbody2D body = player.GetComponent<Rigidbody2D>();
            CharacterMovement movement = player.movement;
            // A downward speed of 20 is clamped to 9 in one frame. With boost the limit is 13.5,
            // which is 1.5 times 9.
            body.velocity = new Vector2(0f, -20f);
            TestHost.Frames(1);
            Assert.Equal(-9f, body.velocity.y);

            movement.SetBoost(true);
            body.velocity = new Vector2(0f, -20f);
            TestHost.Frames(1);
            Assert.Equal(-13.5f, body.velocity.y);

            // While drifting with boost, one frame turns -6 into -6.03 with no braking. Without
            // boost the expected value is -6.02 times the 0.98 brake, about -5.90.
            movement.movementType = MovementType.MoveLeft;
            body.velocity = new Vector2(2f, -6f);
            TestHost.Frames(1);
            Assert.Equal(-6.03f, body.velocity.y, 3);

            movement.SetBoost(false);
            body.velocity = new Vector2(2f, -6f);
            TestHost.Frames(1);
            Assert.Equal(-6.02f * 0.98f, body.velocity.y, 3);

            // At -3 the speed stays -3, so the brake does not slow the skier below a speed of 3.
            body.velocity = new Vector2(2f, -3f);
            TestHost.Frames(1);
            Assert.Equal(-3f, body.velocity.y);
        }

        [Theory]
        [InlineData("Tree")]
        [InlineData("Stone")]
        [InlineData("Crack")]
        [InlineData("Wall")]
        public void CrashEndsTheRunTheResultShowsTheSavedBestScoreAndAContinueGetsTheSkierUp(string obstacle)
        {
            PlayerBehaviour player = Ski.Play(15);
            Rigidbody2D body = player.GetComponent<Rigidbody2D>();
            // The wall is put at x = 4 and every other obstacle at x = 0, at the skier's height.
            player.transform.position = new Vector3(obstacle == "Wall" ? 4f : 0f, player.transform.position.y, 0f);
            Ski.Put(obstacle, player.transform.position);
            TestHost.Frames(2);

            Assert.True(player.IsDead);
            Assert.True(player.transform.Find("HitStars").gameObject.activeSelf);
            // Only the stone leaves the skier moving, with drag 1; the others stop it, with drag
            // 0. Only a tree throws the two skis into the middle group, each with its own body,
            // box collider and Ski layer.
            Assert.Equal(obstacle == "Stone", body.velocity != Vector2.zero);
            Assert.Equal(obstacle == "Stone" ? 1f : 0f, body.drag);
            SkiBehaviour[] thrown = GameplayPrefabs.GetInstance().CurrentMiddleGroup.GetComponentsInChildren<SkiBehaviour>();
            Assert.Equal(obstacle == "Tree" ? 2 : 0, thrown.Length);
            Assert.All(thrown, ski => Assert.True(ski.GetComponent<Rigidbody2D>() != null && ski.GetComponent<BoxCollider2D>() != null && ski.gameObject.layer == LayerMask.NameToLayer("Ski")));

            float score = HCommon.GameplayInterface.GetScore();
            Assert.True(score > 0);
            Assert.NotNull(HFramework.Windows.GetWindow<WindowResult>());

            // The continue puts the skier back at the crash's x, clamped to -3.5..3.5, so a wall
            // crash at x = 4 resumes at 3.5. Both skis go back under View, and drag and angular
            // drag return to 0 and 0.05.
            float x = player.GetComponent<CharacterCollisionController>().collisionPoint.x;
            TestHost.Frames(30);
            HCommon.Game.ContinueGame();
            TestHost.Frames(30);
            Transform view = player.transform.Find("View");
            Assert.False(player.IsDead || player.transform.Find("HitStars").gameObject.activeSelf);
            Assert.Equal(Mathf.Clamp(x, -3.5f, 3.5f), player.transform.position.x);
            Assert.Equal(2, view.GetComponentsInChildren<SkiBehaviour>().Length);
            Assert.True(view.localPosition == Vector3.zero && view.rotation == Quaternion.LookRotation(body.velocity, player.transform.right));
            Assert.InRange(body.velocity.y, -9f, -3f);
            Assert.Equal((0f, 0.05f), (body.drag, body.angularDrag));
            // Restart reloads the same data folder, so the best score read after it is the one
            // saved during this run.
            TestHost.Restart();
            Assert.Equal(score, HCommon.Save.GetLocalGameSave<SkiGameSaveData>().GetBestScore());
        }

        [Fact]
        public void ContinueGetsTheSkierGoingWithItsScoreAndTheNextCrashLosesForGood()
        {
            PlayerBehaviour player = Ski.Play(15);
            Ski.Put("Tree", player.transform.position);
            TestHost.Frames(2);
            float score = HCommon.GameplayInterface.GetScore();
            // Here the continue goes through the result window's button. 3.5 s later the window is
            // closed, the score has grown 1 to 40 past the crash score, and ScoreText shows it
            // with default float formatting.
            TestHost.Run("click ContinueButton");
            TestHost.Run("wait 3.5");
            Assert.Null(HFramework.Windows.GetWindow<WindowResult>());
            Assert.InRange(HCommon.GameplayInterface.GetScore(), score + 1f, score + 40f);
            Assert.Equal(HCommon.GameplayInterface.GetScore().ToString(), GameObject.Find("ScoreText").GetComponent<Text>().text);
            TestHost.Run("tap");
            Assert.Equal(MovementType.MoveLeft, player.movement.movementType);

            // A second crash brings the result back without Continue, and the best score equals
            // the final score.
            Ski.Put("Stone", player.transform.position);
            TestHost.Frames(2);
            Assert.NotNull(HFramework.Windows.GetWindow<WindowResult>());
            Assert.Null(GameObject.Find("ContinueButton"));
            Assert.NotNull(GameObject.Find("ShareButton"));
            Assert.Equal(HCommon.GameplayInterface.GetScore(), HCommon.Save.GetLocalGameSave<SkiGameSaveData>().GetBestScore());
        }

        [Fact]
        public void TwoSkiersFallIntoOneFight()
        {
            PlayerBehaviour player = Ski.Play(15);
            // The enemy is put 0.3 below the player, so the two meet within two frames.
            EnemyBehaviour enemy = Ski.Put("Enemy", player.transform.position + new Vector3(0f, -0.3f, 0f)).GetComponent<EnemyBehaviour>();
            TestHost.Frames(2);

            // Both die and are put under a single Fight clone, losing their Rigidbody2D; exactly
            // one Fight(Clone) exists.
            Assert.True(player.IsDead && enemy.IsDead);
            Assert.StartsWith("Fight", player.transform.parent.name);
            Assert.Same(player.transform.parent, enemy.transform.parent);
            Assert.True(player.GetComponent<Rigidbody2D>() == null && enemy.GetComponent<Rigidbody2D>() == null);
            Assert.Single(Object.FindObjectsOfType<Transform>(), t => t.name == "Fight(Clone)");
            Assert.NotNull(HFramework.Windows.GetWindow<WindowResult>());

            // Continuing takes the player out of the fight and removes the enemy and the fight
            // clone. The player has a body again, moving downhill.
            HCommon.Game.ContinueGame();
            TestHost.Frames(2);
            Assert.True(player.transform.parent == null && enemy == null);
            Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "Fight(Clone)");
            Assert.True(player.GetComponent<Rigidbody2D>().velocity.y < 0);
        }
    }
}
