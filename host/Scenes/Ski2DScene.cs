// Places the objects of the game scene "Ski2D" as its scene file would hold them: the skier, the camera with
// the background, the game's controllers, the HUD, the first two walls, a few obstacles down the slope and,
// under the inactive "Templates" object, the prefabs the game spawns. Everything is a blank placeholder
// (colliders, components and serialized fields, no art). Each root is built inactive and activated once
// its fields are set, as Unity's scene loading does.
using System.Collections.Generic;
using H.Common;
using H.Games.Ski2D.Auxiliaries;
using H.Games.Ski2D.Enums;
using H.Games.Ski2D.Gameconfig;
using H.Games.Ski2D.Gameplay.Cameras;
using H.Games.Ski2D.Gameplay.Characters;
using H.Games.Ski2D.Gameplay.Characters.Enemy;
using H.Games.Ski2D.Gameplay.Characters.Player;
using H.Games.Ski2D.Gameplay.Characters.Player.Items;
using H.Games.Ski2D.Gameplay.Characters.Player.View;
using H.Games.Ski2D.Gameplay.Colliders;
using H.Games.Ski2D.Gameplay.Colliders.Groups;
using H.Games.Ski2D.Gameplay.Colliders.Objects;
using H.Games.Ski2D.Gameplay.Colliders.Specials;
using H.Games.Ski2D.Gameplay.Extras;
using H.Games.Ski2D.Gameplay.GameplayInput;
using H.Games.Ski2D.Gameplay.Map;
using H.Games.Ski2D.Gameplay.Score;
using H.Games.Ski2D.Gameplay.Sounds;
using H.Games.Ski2D.Prefabs;
using H.Games.Ski2D.Serializable;
using H.Games.Ski2D.UserInterface;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static partial void PlaceSki2D()
        {
            // Templates is not in the activation loop at the end, so the prefabs under it stay
            // inactive and only their clones run.
            GameObject templates = SkiObject("Templates", null, Vector3.zero);
            GameObject fight = SkiObject("Fight", templates, Vector3.zero);
            GameObject iceTrail = SkiObject("IceTrail", templates, Vector3.zero);
            iceTrail.tag = "IceTrail";
            iceTrail.AddComponent<IceTrail>();
            GameObject iceEffect = SkiObject("IceEffect", templates, Vector3.zero);
            iceEffect.AddComponent<ParticleSystem>();
            GameObject wall = SkiWall(templates, Vector3.zero);
            GameObject coin = SkiObject("Coin", templates, Vector3.zero);
            SkiBox(coin, 0.5f, 0.5f);
            coin.AddComponent<CoinBehaviour>();
            SkiObject("Sprite", coin, Vector3.zero).AddComponent<SpriteRenderer>();
            GameObject iceArea = SkiObject("IceArea", templates, Vector3.zero);
            SkiBox(iceArea, 3f, 3f);
            iceArea.AddComponent<IceArea>();
            GameObject gate = SkiObject("BonusGate", templates, Vector3.zero);
            SkiBox(gate, 3f, 0.5f);
            gate.AddComponent<NotDestroyableOnRespawnPlow>();
            GameObject tree = SkiObstacle("Tree", templates, CollisionType.Tree, 0.8f);
            GameObject stone = SkiObstacle("Stone", templates, CollisionType.Stone, 0.6f);
            GameObject crack = SkiObstacle("Crack", templates, CollisionType.Crack, 1.5f);
            GameObject record = SkiObject("PersonalRecord", templates, Vector3.zero);
            record.AddComponent<PersonalRecordBehaviour>();
            // A LineRenderer draws nothing with fewer than two points.
            SkiObject("Line", record, Vector3.zero).AddComponent<LineRenderer>().positionCount = 2;
            SkiObject("Text", record, new Vector3(0f, 0.3f, 0f)).AddComponent<TextMesh>();
            GameObject arrow = SkiObject("Arrow", templates, Vector3.zero);
            arrow.AddComponent<RectTransform>();
            arrow.AddComponent<Image>();
            // Built under Templates, so this enemy never wakes. It is handed to EnemiesController
            // below as its only prefab.
            EnemyBehaviour enemy = SkiCharacter<EnemyBehaviour, CharacterMovement>("Enemy", templates, 2f, iceTrail, iceEffect, fight);
            SkiBox(SkiObject("Body", enemy.gameObject, Vector3.zero), 0.5f, 0.5f);
            SetField(enemy, "timeToChangeDirection", 1.5f);
            SetField(enemy, "bonusCoinsSpawnDistance", 3f);
            SetField(enemy, "bonusCoinsSpawnRange", 1.5f);
            SetField(enemy, "bonusCoinsSpawnAmount", 3);

            GameObject hud = SkiObject("GameplayUI", null, Vector3.zero);
            hud.AddComponent<Canvas>();
            GameObject hudPanel = SkiObject("ScorePanel", hud, Vector3.zero);
            GameObject bonus = SkiObject("BonusText", hudPanel, Vector3.zero);
            // Starts hidden, so the Text added to it waits for both this object and the HUD root
            // to be active.
            bonus.SetActive(false);
            GameObject counter = SkiObject("CoinCounter", hudPanel, Vector3.zero);
            DorraniaSoftCurrencyCounter coinCounter = counter.AddComponent<DorraniaSoftCurrencyCounter>();
            SetField(coinCounter, "icon", counter.AddComponent<Image>());
            SetField(coinCounter, "field", SkiObject("Coins", counter, Vector3.zero).AddComponent<Text>());
            GameplayUIController ui = hud.AddComponent<GameplayUIController>();
            SetField(ui, "hud", hudPanel);
            SetField(ui, "scoreField", SkiObject("ScoreText", hudPanel, Vector3.zero).AddComponent<Text>());
            SetField(ui, "bonusField", bonus.AddComponent<Text>());
            SetField(ui, "arrowPrefab", arrow);
            SetField(ui, "gameFont", new Font("Ski2D"));

            GameObject middleGroup = SkiObject("MiddleGroup", null, Vector3.zero);
            middleGroup.AddComponent<ColliderGroupBase>();
            GameObject controllers = SkiObject("GameplayControllers", null, Vector3.zero);
            controllers.AddComponent<SkiGameConfigController>();
            SetField(controllers.AddComponent<SkiGamestateController>(), "personalRecordPrefab", record);
            SoundsController sounds = controllers.AddComponent<SoundsController>();
            // 4410 samples of one channel at 44100 Hz make a clip 0.1 seconds long.
            SetField(sounds, "clips", new[] { AudioClip.Create("CoinCollect", 4410, 1, 44100, false) });
            SetField(sounds, "volume", 0.7f);
            // Must follow the AddComponent on middleGroup above, or GetComponent finds nothing and
            // this stays null.
            controllers.AddComponent<GameplayPrefabs>().CurrentMiddleGroup = middleGroup.GetComponent<ColliderGroupBase>();
            WallsCreator wallsCreator = controllers.AddComponent<WallsCreator>();
            // The slope walls stand at x ±4.25 with boxes 0.5 wide, so their inner edges are at
            // ±4.0. This range keeps 0.5 clear inside each wall.
            wallsCreator.innerSpawningRange = new MinMaxRange(-3.5f, 3.5f);
            SetField(wallsCreator, "wallPrefab", wall);
            EnemiesController enemies = controllers.AddComponent<EnemiesController>();
            // Each Rect is (x, y, width, height) with one side zero, so each range is a segment.
            // Top spans x 0.2–0.8 at y 1. Left and Right span y 0.3–0.7 at x 0 and x 1.
            SetField(enemies, "spawningRanges", new[]
            {
                new EnemiesController.EnemiesSpawningRange { range = new Rect(0.2f, 1f, 0.6f, 0f), direction = DirectionType.Top },
                new EnemiesController.EnemiesSpawningRange { range = new Rect(0f, 0.3f, 0f, 0.4f), direction = DirectionType.Left },
                new EnemiesController.EnemiesSpawningRange { range = new Rect(1f, 0.3f, 0f, 0.4f), direction = DirectionType.Right }
            });
            SetField(enemies, "spawningChance", 25f);
            SetField(enemies, "spawningDelay", 1.5f);
            SetField(enemies, "enemiesPrefabs", new[] { enemy.gameObject });
            SetField(enemies, "velocityFactorDeviation", new MinMaxRange(0.8f, 1.2f));
            controllers.AddComponent<MapController>();
            ScoreController score = controllers.AddComponent<ScoreController>();
            score.coinPrefab = coin;
            score.bonusGatePrefabs = new[] { gate };
            SetField(score, "coinSpawningChance", 40f);
            SetField(score, "bonusGateSpawningChance", 10f);
            SetField(score, "scoreFactorOnBoost", 1.5f);

            // An orthographic size of 8 shows 16 units from top to bottom, centred on y -4.
            GameObject camera = SkiObject("Main Camera", null, new Vector3(0f, -4f, -10f));
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>().orthographicSize = 8f;
            camera.AddComponent<GameplayCamera>();
            // Local z 10 under the camera's z -10 puts the background at world z 0, at (0, -4).
            GameObject background = SkiObject("Background", camera, new Vector3(0f, 0f, 10f));
            background.AddComponent<MeshRenderer>().sharedMaterial = new Material();
            background.AddComponent<BackgroundPainter>();

            PlayerBehaviour player = SkiCharacter<PlayerBehaviour, PlayerMovement>("Player", null, 0.5f, iceTrail, iceEffect, fight);
            player.gameObject.AddComponent<PlayerInput>();

            GameObject slope = SkiObject("Slope", null, Vector3.zero);
            // The slope root is still inactive, so the lookup has to include inactive objects or
            // it returns null.
            SkiWall(slope, new Vector3(-4.25f, 4f, 0f)).GetComponentInChildren<WallSpawner>(true).direction = DirectionType.Left;
            SkiWall(slope, new Vector3(4.25f, 4f, 0f)).GetComponentInChildren<WallSpawner>(true).direction = DirectionType.Right;
            // The clone goes under the inactive MiddleGroup and wakes when that root is activated
            // below.
            Object.Instantiate(iceArea, new Vector3(0f, -25f, 0f), Quaternion.identity, middleGroup.transform);
            // The patterns sit 15 units apart, at y -40, -55 and -70, all past the ice area at
            // -25.
            SkiPattern(slope, tree, new Vector3(-1.5f, -40f, 0f), middleGroup);
            SkiPattern(slope, stone, new Vector3(1.5f, -55f, 0f), middleGroup);
            SkiPattern(slope, crack, new Vector3(0f, -70f, 0f), middleGroup);
            // Runs before the loop below, so anything it puts under the slope is set up while the
            // slope is still inactive.
            PlaceSkiExtras(slope, fight);

            // Every root wakes only here, after all serialized fields are set. Templates is not in
            // this list.
            foreach (GameObject root in new[] { hud, middleGroup, controllers, camera, player.gameObject, slope })
            {
                root.SetActive(true);
            }
        }

        /// <summary>A placeholder object: a child of <paramref name="parent"/>, else an inactive scene root.</summary>
        private static GameObject SkiObject(string name, GameObject parent, Vector3 localPosition)
        {
            GameObject go = new GameObject(name);
            // A root starts inactive, so components added later do not wake until PlaceSki2D
            // activates it. Children keep activeSelf true and follow their root.
            if (parent == null)
            {
                go.SetActive(false);
            }
            else
            {
                go.transform.SetParent(parent.transform);
            }
            // Set after parenting, so the position is relative to the parent.
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>A trigger box of the given size on the object.</summary>
        private static BoxCollider2D SkiBox(GameObject go, float width, float height)
        {
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.size = new Vector2(width, height);
            // Every placeholder box is a trigger: overlaps are reported, but bodies never push
            // each other.
            box.isTrigger = true;
            return box;
        }

        private static GameObject SkiObstacle(string name, GameObject parent, CollisionType type, float size)
        {
            GameObject go = SkiObject(name, parent, Vector3.zero);
            SkiBox(go, size, size);
            go.AddComponent<BasicCollider>().collisionType = type;
            return go;
        }

        /// <summary>A wall 6 units high hanging below its position, with its spawner at its bottom.</summary>
        private static GameObject SkiWall(GameObject parent, Vector3 position)
        {
            GameObject go = SkiObject("Wall", parent, position);
            // A height of 6 with offset -3 runs the box from the wall's position down to 6 below
            // it. A wall placed at y 4 covers y 4 to -2.
            SkiBox(go, 0.5f, 6f).offset = new Vector2(0f, -3f);
            go.AddComponent<BasicCollider>().collisionType = CollisionType.Wall;
            // The spawner sits on the box's bottom edge.
            SkiObject("WallSpawner", go, new Vector3(0f, -6f, 0f)).AddComponent<WallSpawner>();
            return go;
        }

        private static void SkiPattern(GameObject parent, GameObject pattern, Vector3 position, GameObject group)
        {
            // Named after the pattern, so the tree gives "TreePattern".
            ColliderPatternSpawner spawner = SkiObject(pattern.name + "Pattern", parent, position).AddComponent<ColliderPatternSpawner>();
            spawner.prefabPattern = pattern;
            // The group must already carry a ColliderGroupBase, or this is null.
            spawner.colliderGroup = group.GetComponent<ColliderGroupBase>();
        }

        /// <summary>
        /// A skier: body, collider of the given size, movement, collisions, and its view with skis, parts,
        /// snow particles and hit stars.
        /// </summary>
        private static T SkiCharacter<T, TMovement>(string name, GameObject parent, float size, GameObject iceTrail, GameObject iceEffect, GameObject fight)
            where T : CharacterBehaviour where TMovement : CharacterMovement
        {
            GameObject go = SkiObject(name, parent, Vector3.zero);
            // Gravity scale 0, so 2D physics gravity does not pull the body down.
            go.AddComponent<Rigidbody2D>().gravityScale = 0f;
            SkiBox(go, size, size);
            TMovement movement = go.AddComponent<TMovement>();
            movement.verticalSpeedRange = new MinMaxRange(3f, 9f);
            movement.maxHorizontalSpeed = 3f;
            SetField(movement, "verticalSpeedChangeFactor", 0.1f);
            SetField(movement, "boostIncreasingSpeedFactor", 1.5f);
            SetField(movement, "minHorizontalChangeSpeed", 0.05f);
            SetField(movement, "horizontalSpeedChangeFactor", 2f);
            SetField(movement, "velocityDecreasingOnDrift", 0.02f);
            SetField(movement, "iceHorizontalVelocityFactor", 0.3f);
            go.AddComponent<CharacterCollisionController>();
            GameObject view = SkiObject("View", go, Vector3.zero);
            GameObject skisRoot = SkiObject("SkisRoot", view, new Vector3(0f, 0f, 0.2f));
            // Two skis, 0.1 to either side of centre.
            foreach (float x in new[] { -0.1f, 0.1f })
            {
                SkiBehaviour ski = SkiObject("Ski", skisRoot, new Vector3(x, 0f, 0f)).AddComponent<SkiBehaviour>();
                SetField(ski, "onDisconnectRotation", 45f);
                SetField(ski, "disconnectedForceValue", 60f);
                SetField(ski, "forceDrag", 2f);
            }
            SerializablePlayerParts parts = new SerializablePlayerParts();
            parts[new PlayerPartKey(PlayerPartType.SkisRoot)] = skisRoot;
            parts[new PlayerPartKey(PlayerPartType.Body)] = SkiObject("Body", view, Vector3.zero);
            GameObject hitStars = SkiObject("HitStars", go, Vector3.zero);
            hitStars.SetActive(false);
            // CharacterView is created with new rather than AddComponent, and its private fields
            // are set by name.
            CharacterView characterView = new CharacterView();
            SetField(characterView, "view", view);
            SetField(characterView, "parts", parts);
            // Snow particles sit 0.3 to each side of the view.
            characterView.leftSnowEffectParticles = new[] { SkiObject("SnowLeft", view, Vector3.left * 0.3f).AddComponent<ParticleSystem>() };
            characterView.rightSnowEffectParticles = new[] { SkiObject("SnowRight", view, Vector3.right * 0.3f).AddComponent<ParticleSystem>() };
            SetField(characterView, "iceEffectPrefab", iceEffect);
            SetField(characterView, "iceTrailPrefab", iceTrail);
            SetField(characterView, "iceSpawningDelay", new MinMaxRange(0.2f, 0.5f));
            SetField(characterView, "hitStars", hitStars);
            SetField(characterView, "fightPrefab", fight);
            SetField(characterView, "iceAngularSpeed", 360f);
            // Added last and given its view at once. On an inactive object its Awake waits for
            // activation, so it already sees the view.
            T character = go.AddComponent<T>();
            character.view = characterView;
            return character;
        }
    }
}
