/*
 * Drives a Ski2D game scene through the Ski helpers (Play, Start, Put), advances it with
 * TestHost.Frames and then checks scene objects, singletons and saved data. Each fact builds on
 * the game's global singletons (GameplayPrefabs, ScoreController, MapController and others), so it
 * records a baseline such as the wallet or an object count before acting and then asserts on the
 * change. Host.Scenes.SetField writes fields by name so a test can fix a config or random range
 * first. Frame counts set the timing: a check only holds once enough frames have run.
 */
using System.Linq;
using H.Common;
using H.Games.Ski2D.Gameconfig;
using H.Games.Ski2D.Gameplay.Cameras;
using H.Games.Ski2D.Gameplay.Characters.Enemy;
using H.Games.Ski2D.Gameplay.Characters.Player;
using H.Games.Ski2D.Gameplay.Colliders.Objects;
using H.Games.Ski2D.Gameplay.Extras;
using H.Games.Ski2D.Gameplay.Map;
using H.Games.Ski2D.Gameplay.Physics;
using H.Games.Ski2D.Gameplay.Score;
using H.Games.Ski2D.Prefabs;
using H.Games.Ski2D.Auxiliaries;
using Tests.Framework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Games
{
    public class SlopeTests
    {
        /// <summary>True while a sound effect plays at the game's sound volume (the scene's 0.7).</summary>
        private static bool GameSoundPlays()
        {
            // Uses exact float equality with 0.7f, so a playing source at any other volume does
            // not count.
            return Object.FindObjectsOfType<AudioSource>().Any(source => source.isPlaying && source.volume == 0.7f);
        }

        private static int BonusCoins()
        {
            // Counts only coins flagged canBeDestroyedOnSpawning; the near-miss test compares this
            // count before and after.
            return Object.FindObjectsOfType<CoinBehaviour>().Count(coin => coin.canBeDestroyedOnSpawning);
        }

        [Fact]
        public void CoinPaysFliesToTheCounterAndComesBackFromItsPool()
        {
            PlayerBehaviour player = Ski.Play(15, 2);
            GameplayPrefabs prefabs = GameplayPrefabs.GetInstance();
            GameObject coinPrefab = ScoreController.GetInstance().coinPrefab;
            Transform group = prefabs.CurrentMiddleGroup.transform;
            // The wallet is read first so later checks are relative to it rather than to a fixed
            // amount.
            long coins = HCommon.Save.GetGameWallet().currencyAmount;
            Text counter = GameObject.Find("Coins").GetComponent<Text>();
            Assert.Equal(coins.ToString(), counter.text);
            Sprite icon = Sprite.Create(null, new Rect(), Vector2.zero);
            // The icon is set after the game has started, so the Assert.Same on the counter image
            // shows the icon is read when a coin pays.
            Host.Scenes.SetField(HCommon.Config.GetGameConfig().EconomyConfig, "softCurrencyIcon", icon);
            // Nothing plays yet, so the sound found after pickup must come from the coin.
            Assert.False(GameSoundPlays());
            // Spawned 0.6 below the skier so it is reached within the next 4 frames.
            GameObject coin = prefabs.SpawnObject(coinPrefab, group, player.transform.position + new Vector3(0f, -0.6f, 0f));
            TestHost.Frames(4);
            Assert.Equal(coins + 1, HCommon.Save.GetGameWallet().currencyAmount);
            Assert.Equal((coins + 1).ToString(), counter.text);
            Assert.Same(icon, GameObject.Find("CoinCounter").GetComponent<Image>().sprite);
            Assert.True(GameSoundPlays());
            Transform camera = GameplayCamera.GetInstance().transform;
            // Once paid, the coin is a child of the camera and its flight is measured in camera
            // space.
            Assert.Same(camera, coin.transform.parent);
            // The coin flies beyond the top right corner by 30% of the screen width.
            TestHost.Frames(33);
            // Target is 130% of screen width across and screen height plus 30% of width up; on a
            // 1000x600 screen that is (1300, 900). The depth -camera.position.z is the camera's
            // distance to the z = 0 plane.
            Vector3 corner = camera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width * 1.3f, Screen.height + Screen.width * 0.3f, -camera.position.z));
            // Compared in camera-local space because the coin's parent is now the camera.
            Assert.Equal(camera.InverseTransformPoint(corner), coin.transform.localPosition);
            TestHost.Frames(7);
            // After its flight the coin is inactive.
            Assert.False(coin.activeSelf);

            // The same object comes back, so spawning reuses the pooled coin.
            Assert.Same(coin, prefabs.SpawnObject(coinPrefab, group, player.transform.position + new Vector3(0f, -0.6f, 0f)));
            TestHost.Frames(4);
            // The reused coin pays again.
            Assert.Equal(coins + 2, HCommon.Save.GetGameWallet().currencyAmount);

            // These frames let the reused coin finish its flight before it is spawned again below.
            TestHost.Frames(40);
            Ski.Put("Tree", new Vector3(0f, -100f, 0f));
            Ski.Put("BonusGate", new Vector3(2f, -100f, 0f));
            Assert.Same(coin, prefabs.SpawnObject(coinPrefab, group, new Vector3(-6f, -110f, 0f)));
            // An x of -6 is pulled in to -3.5; the coin at +6 below is pulled in to +3.5.
            Assert.Equal(-3.5f, coin.transform.position.x);
            GameObject overTree = prefabs.SpawnObject(coinPrefab, group, new Vector3(0f, -100f, 0f));
            GameObject overGate = prefabs.SpawnObject(coinPrefab, group, new Vector3(2f, -100f, 0f));
            GameObject outside = prefabs.SpawnObject(coinPrefab, group, new Vector3(6f, -110f, 0f));
            // One frame lets each spawned coin react to what it was placed over.
            TestHost.Frames(1);
            // The coin placed on the Tree is deactivated, but the one on the BonusGate stays.
            Assert.False(overTree.activeSelf);
            Assert.True(overGate.activeSelf);
            Assert.Equal(3.5f, outside.transform.position.x);
        }

        [Fact]
        public void RespawnPlowRemovesTheUnmarkedObjectsInViewOnly()
        {
            PlayerBehaviour player = Ski.Play(15);
            Vector3 at = player.transform.position;
            // The crack sits at the skier's own position, and two frames pass before the objects
            // are placed and ContinueGame is called.
            Ski.Put("Crack", at);
            TestHost.Frames(2);
            GameObject gate = Ski.Put("BonusGate", at + new Vector3(2f, -5f, 0f));
            GameObject tree = Ski.Put("Tree", at + new Vector3(-2f, -5f, 0f));
            GameObject below = Ski.Put("Tree", at + new Vector3(0f, -20f, 0f));
            GameplayPrefabs prefabs = GameplayPrefabs.GetInstance();
            GameObject coin = prefabs.SpawnObject(ScoreController.GetInstance().coinPrefab, prefabs.CurrentMiddleGroup.transform, at + new Vector3(0f, -8f, 0f));
            HCommon.Game.ContinueGame();
            TestHost.Frames(1);
            // Within one frame the tree 5 below is destroyed (Unity's == null is true for it), the
            // gate stays and the tree 20 below, out of view, is kept.
            Assert.True(gate.activeSelf && tree == null && below != null);
            // The coin is deactivated rather than destroyed.
            Assert.True(coin != null && !coin.activeSelf);
        }

        [Fact]
        public void IceSpinsAndSlidesTheSkierAndIsKeptOncePerGroupAndPlace()
        {
            PlayerBehaviour player = Ski.Play(15);
            Rigidbody2D body = player.GetComponent<Rigidbody2D>();
            Transform view = player.transform.Find("View");
            // A bare parent object so a later ice area can share its group.
            Transform group = new GameObject("Group").transform;
            Ski.Put("IceArea", player.transform.position + new Vector3(0f, -1.5f, 0f), group);
            TestHost.Frames(2);
            Assert.True(player.movement.IsMovingOnIce);
            Assert.NotNull(view.GetComponentInChildren<IceTrail>());

            float x = body.velocity.x;
            Quaternion rotation = view.rotation;
            TestHost.Frames(1);
            // Expected x after one frame is x + max(x*2/30, 0.05)*0.3, to 4 decimals: from x = 3,
            // 0.2*0.3 gives 3.06; from x = 0.5, 1/30 is below 0.05, so 0.015 is added.
            Assert.Equal(x + Mathf.Max(x * 2f / 30f, 0.05f) * 0.3f, body.velocity.x, 4);
            Assert.False(view.rotation == rotation);

            // Velocity is zeroed and the skier moved 5 down, so leaving the ice comes from
            // position alone.
            body.velocity = Vector2.zero;
            player.transform.position += new Vector3(0f, -5f, 0f);
            TestHost.Frames(1);
            Assert.False(player.movement.IsMovingOnIce);
            Assert.True(player.movement.IsBackFromIce);
            Assert.Null(view.GetComponentInChildren<IceTrail>());

            GameObject sameGroup = Ski.Put("IceArea", new Vector3(0f, -200f, 0f), group);
            GameObject overAnother = Ski.Put("IceArea", new Vector3(1f, -25f, 0f));
            TestHost.Frames(1);
            // Both later ice areas are gone after one frame: one shares the first one's group, the
            // other is placed 25 below.
            Assert.True(sameGroup == null && overAnother == null);
        }

        [Fact]
        public void EnemyComesAfterItsWarningAndANearMissPaysOnce()
        {
            Ski.Start(5);
            TestHost.Frames(50);
            EnemiesController enemies = EnemiesController.GetInstance();
            // Set to 100 so the spawn attempt below produces its warning.
            Host.Scenes.SetField(enemies, "spawningChance", 100f);
            int count = Object.FindObjectsOfType<EnemyBehaviour>().Length;
            enemies.TrySpawnEnemy();
            // The warning arrow exists right after the attempt, before any new enemy.
            Assert.NotNull(GameObject.Find("Arrow(Clone)"));
            HCommon.Game.OnGamePaused(true, false);
            TestHost.Frames(60);
            // After 60 paused frames no enemy has arrived, so the wait does not run while paused.
            Assert.Equal(count, Object.FindObjectsOfType<EnemyBehaviour>().Length);
            HCommon.Game.OnGamePaused(false, false);
            TestHost.Frames(46);
            EnemyBehaviour enemy = Object.FindObjectsOfType<EnemyBehaviour>().Last();
            Assert.Equal(count + 1, Object.FindObjectsOfType<EnemyBehaviour>().Length);
            // Max vertical speed lies within 20% of 9, so between 7.2 and 10.8, and the min is a
            // third of it: max 9 gives min 3.
            Assert.InRange(enemy.movement.verticalSpeedRange.Max, 9f * 0.8f, 9f * 1.2f);
            Assert.Equal(enemy.movement.verticalSpeedRange.Min * 3f, enemy.movement.verticalSpeedRange.Max, 3);
            // The collider is enabled exactly when the enemy's x lies within the walls' inner
            // spawning range.
            Assert.Equal(WallsCreator.GetInstance().innerSpawningRange.IsInRange(enemy.transform.position.x), enemy.GetComponent<Collider2D>().enabled);

            HCommon.Game.GameplayStart();
            PlayerBehaviour player = PlayerBehaviour.GetInstance();
            GameObject near = Ski.Put("Enemy", player.transform.position + new Vector3(1.1f, 0f, 0f));
            // Its behaviour is disabled so it stays 1.1 to the right of the skier, with the
            // collider switched on by hand.
            near.GetComponent<EnemyBehaviour>().enabled = false;
            near.GetComponent<Collider2D>().enabled = true;
            TestHost.Frames(1);
            // Baseline taken after one frame so the count includes only the near miss.
            int coins = BonusCoins();
            TestHost.Frames(15);
            Text bonus = GameObject.Find("BonusText").GetComponent<Text>();
            Assert.Equal("NEAR MISS", bonus.text);
            // A near miss shows "NEAR MISS" and adds 3 bonus coins.
            Assert.Equal(coins + 3, BonusCoins());

            // Put back beside the skier: the second pass neither kills the skier nor pays again.
            near.transform.position = player.transform.position + new Vector3(1.1f, 0f, 0f);
            TestHost.Frames(15);
            Assert.False(player.IsDead);
            Assert.Equal(coins + 3, BonusCoins());
        }

        [Fact]
        public void WallsSpawnDownTheViewAndArePooledOnceAbove()
        {
            PlayerBehaviour player = Ski.Play(1);
            MapController map = MapController.GetInstance();
            // Borders at -4.5 and 4.5 with the default size factor.
            Assert.Equal(-4.5f, map.LeftMapBorder, 3);
            Assert.Equal(4.5f, map.RightMapBorder, 3);
            GameObject firstWall = GameObject.Find("Slope").transform.GetChild(0).gameObject;
            // Zero horizontal speed keeps the skier's x fixed while it moves down.
            player.movement.maxHorizontalSpeed = 0f;
            TestHost.Frames(150);

            WallSpawner[] spawners = Object.FindObjectsOfType<WallSpawner>();
            Assert.InRange(spawners.Length, 6, 10);
            // Every spawner lies from 6 below the view's bottom up to its top.
            Assert.All(spawners, spawner => Assert.InRange(spawner.transform.position.y, map.BottomOfCameraView - 6f, map.TopOfCameraView));
            // The first wall object is still active and now lies below -10.
            Assert.True(firstWall.activeSelf && firstWall.transform.position.y < -10f);

            map.mapSizeFactor = 1.5f;
            map.CalculateOffsets();
            // Borders scale with the factor: 4.5 * 1.5 = 6.75.
            Assert.Equal(6.75f, map.RightMapBorder, 3);

            // Without a player the offsets wait for one.
            Object.Destroy(player.gameObject);
            // Destroy takes effect at the end of a frame, so one frame runs before the offsets are
            // recalculated.
            TestHost.Frames(1);
            map.CalculateOffsets();
            Assert.Equal(0f, map.TopOfCameraView);
        }

        [Fact]
        public void PersonalRecordLineMarksTheBestScoreAndRisesByTheBonus()
        {
            Ski.Start();
            SkiGameSaveData save = HCommon.Save.GetLocalGameSave<SkiGameSaveData>();
            save.UpdateBestScore(40f);
            // Restarting after saving 40 makes the record line use that score.
            HCommon.Game.RestartGame();
            TestHost.Frames(10);
            PersonalRecordBehaviour record = Object.FindObjectOfType<PersonalRecordBehaviour>();
            // Score 40 puts the line at y -40, one world unit per point.
            Assert.Equal(-40f, record.transform.position.y);
            Assert.Equal("Personal Record: 40", record.GetComponentInChildren<TextMesh>().text);
            LineRenderer line = record.GetComponentInChildren<LineRenderer>();
            Assert.Equal(-4.5f, line.GetPosition(0).x, 3);
            // The line runs from the left map border to the right one, -4.5 to 4.5.
            Assert.Equal(4.5f, line.GetPosition(1).x, 3);

            ScoreController.GetInstance().AddBonusScore(10f);
            TestHost.Frames(20);
            // A bonus of 10 lifts the line from -40 to -30 within 20 frames.
            Assert.Equal(-30f, record.transform.position.y, 3);
        }

        [Fact]
        public void ExtrasDoWhatTheirFilesSay()
        {
            PlayerBehaviour player = Ski.Play(10);
            Transform background = GameplayCamera.GetInstance().transform.Find("Background");
            float y = background.position.y;
            TestHost.Frames(1);
            // Offset is -y * 0.0115 wrapped at 100, with y read before the frame: y = -200 gives
            // 2.3.
            Assert.Equal(-y * 0.0115f % 100, background.GetComponent<MeshRenderer>().sharedMaterial.GetFloat("_Offset"));
            Assert.Null(Object.FindObjectOfType<ColliderPatternSpawner>());
            // After one frame no ColliderPatternSpawner is left, but the middle group holds a
            // spawned Tree.
            Assert.NotNull(GameplayPrefabs.GetInstance().CurrentMiddleGroup.transform.Find("Tree(Clone)"));

            GameObject animated = new GameObject("Animated");
            Animator animator = animated.AddComponent<Animator>();
            animated.AddComponent<ObjectHiderAfterPlayerMove>();
            GameObject plain = new GameObject("Plain");
            plain.AddComponent<ObjectHiderAfterPlayerMove>();
            // Both hiders sit one unit below the skier so its movement passes them.
            animated.transform.position = plain.transform.position = player.transform.position + Vector3.down;
            GameObject trail = new GameObject("Trail");
            trail.transform.rotation = Quaternion.Euler(0f, 0f, 30f);
            trail.AddComponent<IceTrail>();
            GameObject shard = new GameObject("Shard");
            // Kept inactive so the force ranges are in place before the ForceAdder is enabled.
            shard.SetActive(false);
            Rigidbody2D pushed = shard.AddComponent<Rigidbody2D>();
            ForceAdder forceAdder = shard.AddComponent<ForceAdder>();
            Host.Scenes.SetField(forceAdder, "xRange", new MinMaxRange(0f, 0f));
            Host.Scenes.SetField(forceAdder, "yRange", new MinMaxRange(0f, 0f));
            Host.Scenes.SetField(forceAdder, "angularRange", new MinMaxRange(10f, 20f));
            shard.SetActive(true);
            AnimatorSpeedRandomizer randomizer = animated.AddComponent<AnimatorSpeedRandomizer>();
            Host.Scenes.SetField(randomizer, "stepsDurationRange", new MinMaxRange(0.1f, 0.2f));
            Host.Scenes.SetField(randomizer, "speedRange", new MinMaxRange(2f, 3f));
            TestHost.Frames(30);

            // The hider with an Animator fires only the "hide" trigger; the plain one deactivates
            // its object.
            Assert.Equal(new[] { "hide" }, animator.Triggers);
            Assert.False(plain.activeSelf);
            // The trail turns its 30-degree rotation back to identity.
            Assert.True(trail.transform.rotation == Quaternion.identity);
            // The set angular range is 10 to 20, but the check accepts values down to 9.
            Assert.InRange(pushed.angularVelocity, 9f, 20f);
            Assert.InRange(animator.speed, 2f, 3f);
        }
    }
}
