namespace H.Games.Ski2D.Gameplay.Characters
{
    using System;
    using Auxiliaries;
    using DG.Tweening;
    using Enums;
    using Player;
    using Player.Items;
    using Player.View;
    using Prefabs;
    using Serializable;
    using Tags;
    using UnityEngine;

    [Serializable]
    public class CharacterView
    {
        [SerializeField] private GameObject view;
        [SerializeField] private SerializablePlayerParts parts;

        private GameplayPrefabs prefabsController;
        private GameObject characterGameObject;
        private CharacterBehaviour characterBehaviour;

        [SerializeField]
        public ParticleSystem[] leftSnowEffectParticles;
        [SerializeField]
        public ParticleSystem[] rightSnowEffectParticles;
        [SerializeField] private float snowSpawningDelay = 0.2f;

        [SerializeField] private GameObject iceEffectPrefab;
        [SerializeField] private GameObject iceTrailPrefab;
        [SerializeField] private MinMaxRange iceSpawningDelay;
        private float nextIceSpawningDelay;
        private float lastParticleEffectTime;

        [SerializeField] private GameObject hitStars;
        [SerializeField] private GameObject fightPrefab;

        [SerializeField] private float iceAngularSpeed;

        private Rigidbody2D characterRigidbody;
        private CharacterMovement characterMovement;
        private SkiBehaviour[] skis;
        private Vector3 viewPosition;

        /// <summary>
        /// Prepare is using for prepare component's fields.
        /// </summary>
        /// <param name="characterGameObject">GameObject of our character.</param>
        public void Prepare(GameObject characterGameObject)
        {
            this.prefabsController = SkiSingleton<GameplayPrefabs>.GetInstance();

            this.characterGameObject = characterGameObject;
            this.characterBehaviour = characterGameObject.GetComponent<CharacterBehaviour>();
            this.characterRigidbody = characterGameObject.GetComponent<Rigidbody2D>();
            this.characterMovement = characterGameObject.GetComponent<CharacterMovement>();
            this.skis = characterGameObject.GetComponentsInChildren<SkiBehaviour>();
            this.viewPosition = this.view.transform.localPosition;
        }

        /// <summary>
        /// Gets the character back up after a crash: skis back on, hit stars hidden and the view
        /// back in its place (a crack moves it); the view faces the velocity on its next update.
        /// </summary>
        public void StandUp()
        {
            foreach (var ski in this.skis)
            {
                ski.Connect();
            }

            this.hitStars.SetActive(false);
            this.view.transform.localPosition = this.viewPosition;
        }

        /// <summary>
        /// Method is using for facing character view to velocity vector.
        /// </summary>
        public void FaceToVelocityVector()
        {
            if (this.characterBehaviour.movement.IsMovingOnIce)
            {
                // On ice the view spins at a constant rate instead of following the velocity.
                this.view.transform.Rotate(new Vector3(this.iceAngularSpeed * Time.deltaTime, 0, 0));
            }
            else
            {
                // LookRotation with a zero velocity has no defined direction and Unity logs a
                // warning, so a stopped character keeps an unreliable facing.
                var velocityRotation = Quaternion.LookRotation(this.characterRigidbody.velocity, this.characterRigidbody.transform.right);
                if (this.characterBehaviour.movement.IsBackFromIce)
                {
                    var targetDeltaAngle = Mathf.DeltaAngle(this.view.transform.rotation.eulerAngles.x, velocityRotation.eulerAngles.x);
                    var delta = this.iceAngularSpeed * Time.deltaTime * 2f;
                    // After ice the view turns in fixed steps at twice the ice speed until it is
                    // within one step of the target, then snaps and clears the flag. The step is
                    // always positive, so the turn always goes one way.
                    if ((targetDeltaAngle < -delta) || (targetDeltaAngle > delta))
                    {
                        this.view.transform.Rotate(new Vector3(delta, 0, 0));

                    }
                    else
                    {
                        this.view.transform.rotation = velocityRotation;
                        this.characterBehaviour.movement.IsBackFromIce = false;
                    }
                }
                else
                {
                    this.view.transform.rotation = velocityRotation;
                }
            }
        }

        /// <summary>
        /// Method is using for update starting pose
        /// </summary>
        public void UpdateStartingPose()
        {
            // This fixed Euler pose is the pre-start posture; it is overwritten once
            // FaceToVelocityVector runs.
            this.view.transform.rotation = Quaternion.Euler(new Vector3(-220f, -90f, 180f));
        }

        /// <summary>
        /// Method is using for try set drift effects.
        /// </summary>
        public void TrySetDriftEffects()
        {
            // Snow sprays from the side opposite the steering direction. Forward mode emits
            // nothing.
            switch (this.characterMovement.movementType)
            {
                case MovementType.MoveLeft:
                    this.EmitDriftEffect(this.rightSnowEffectParticles);
                    break;
                case MovementType.MoveRight:
                    this.EmitDriftEffect(this.leftSnowEffectParticles);
                    break;
            }
        }

        /// <summary>
        /// Emit drift effect using input particles.
        /// </summary>
        private void EmitDriftEffect(ParticleSystem[] particles)
        {
            // Drift snow and ice effects share lastParticleEffectTime, so emitting one delays the
            // other.
            if (this.CanEmitParticle(particles, this.snowSpawningDelay))
            {
                foreach (ParticleSystem particle in particles)
                {
                    var particleSystemMain = particle.main;
                    // Particles start against the horizontal velocity, so the snow is thrown back
                    // from the skis.
                    particleSystemMain.startSpeed = -this.characterRigidbody.velocity.x;
                    particle.Emit(7);
                }
                this.UpdateParticleEffectTimer();
            }
        }

        public void AddIceTrail()
        {
            GameObject.Instantiate(iceTrailPrefab, view.transform);
        }

        public void RemoveIceTrails()
        {
            // This character's ice trails are moved under the middle group, which leaves them in the
            // world instead of following the character.
            GameObject[] iceTrails = GameObject.FindGameObjectsWithTag(TagManager.tags[TagType.IceTrail]);

            for (var i = 0; i < iceTrails.Length; i++)
            {
                if (iceTrails[i].transform.parent == view.transform)
                {
                    iceTrails[i].transform.SetParent(prefabsController.CurrentMiddleGroup.transform);
                }
            }
        }

        /// <summary>
        /// Method is using for set ice effect if can spawn it.
        /// </summary>
        public void TrySetIceEffect()
        {
            // The first delay is rolled lazily. A roll that comes out near zero is rerolled on the
            // next call.
            if (Mathf.Approximately(this.nextIceSpawningDelay, 0))
            {
                this.nextIceSpawningDelay = iceSpawningDelay.GetRandom();
            }

            if (this.CanSpawnParticleEffect(iceEffectPrefab, nextIceSpawningDelay))
            {
                this.SpawnParticleEffect(iceEffectPrefab);
                this.UpdateParticleEffectTimer();

                nextIceSpawningDelay = iceSpawningDelay.GetRandom();
            }
        }

        /// <summary>
        /// Method is using for detect if can spawn effect.
        /// </summary>
        /// <param name="particlePrefab">Reference for effect prefab.</param>
        /// <param name="spawnDelays">Delay between spawned effects.</param>
        /// <returns>Returns flag defining if can spawn particle effect.</returns>
        private bool CanSpawnParticleEffect(GameObject particlePrefab, float spawnDelays)
        {
            return particlePrefab != null && Time.time >= this.lastParticleEffectTime + spawnDelays;
        }
        
        /// <summary>
        /// Method is using for detect if can emit particles.
        /// </summary>
        /// <param name="particleSystem">Particle systems which should emit.</param>
        /// <param name="spawnDelays">Delay between emitted effects.</param>
        /// <returns>Returns flag defining if can emit particles.</returns>
        private bool CanEmitParticle(ParticleSystem[] particleSystem, float spawnDelays)
        {
            return particleSystem.Length > 0 && Time.time >= this.lastParticleEffectTime + spawnDelays;
        }

        /// <summary>
        /// Method is using spawn effect in word.
        /// </summary>
        /// <param name="particlePrefab">Particle reference.</param>
        private void SpawnParticleEffect(GameObject particlePrefab)
        {
            // The effect is placed ahead along the object's forward axis, with the distance 0.2
            // times the speed. For example, speed 10 places it 2 units ahead.
            var spawnedEffect = this.prefabsController.SpawnObject(particlePrefab, null, this.view.transform.position + this.characterGameObject.transform.forward * this.characterRigidbody.velocity.magnitude * 0.2f);
            spawnedEffect.transform.rotation = Quaternion.LookRotation(this.characterRigidbody.velocity);
        }

        /// <summary>
        /// Method is using for update timer which shows last time of particle effect showing.
        /// </summary>
        private void UpdateParticleEffectTimer()
        {
            this.lastParticleEffectTime = Time.time;
        }

        /// <summary>
        /// Method is using for disconnect all skis.
        /// </summary>
        public void DisconnectSkis()
        {
            var skis = this.characterGameObject.GetComponentsInChildren<SkiBehaviour>();
            foreach (var ski in skis)
            {
                ski.Disconnect();
            }
        }

        public void PlayHitEffect()
        {
            hitStars.SetActive(true);
        }

        public void PlayFightEffect(GameObject other)
        {
            Vector3 spawnPoint = Vector3.Lerp(characterGameObject.transform.position, other.transform.position, 0.5f);

            GameObject fight = prefabsController.SpawnObject(fightPrefab, prefabsController.CurrentMiddleGroup.transform, spawnPoint);

            PutCharacterInFight(other, fight);
            PutCharacterInFight(characterGameObject, fight);
        }

        private void PutCharacterInFight(GameObject objectToPut, GameObject fightObject)
        {
            // Removing the Rigidbody2D takes both characters out of physics, so they stay with the
            // fight object.
            objectToPut.transform.SetParent(fightObject.transform);
            var rigidbody = objectToPut.GetComponent<Rigidbody2D>();
            if (rigidbody != null)
            {
                GameObject.Destroy(rigidbody);
            }
        }

        /// <summary>
        /// Method is using for character view fall if he has the skis and hit tree.
        /// </summary>
        public void Fall()
        {
            this.RemoveIceTrails();
            // The blendable rotate adds -90 degrees on Y on top of other rotation tweens, so it
            // can run together with RotateByPart.
            this.view.transform.DOBlendableLocalRotateBy(new Vector3(0, -90, 0), 1).SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Method is using for rotating character view around some part axis.
        /// </summary>
        /// <param name="partType">Type of character part.</param>
        /// <param name="axis">Axis of rotation.</param>
        /// <param name="angle">Angle of rotation.</param>
        public void RotateByPart(PlayerPartType partType, Vector3 axis, float angle)
        {
            var partKey = new PlayerPartKey(partType);
            if (!this.parts.ContainsKey(partKey))
            {
                return;
            }

            GameObject part = this.parts[partKey];
            // The target rotation and position are measured by rotating for real and then
            // restoring, so the tweens can animate to a rotation around the part's pivot.
            Quaternion savedRotation = this.view.transform.rotation;
            Vector3 savedPosition = this.view.transform.localPosition;
            this.view.transform.RotateAround(part.transform.position, axis, angle);
            Quaternion targetRotation = this.view.transform.rotation;
            Vector3 targetPosition = this.view.transform.localPosition;
            this.view.transform.rotation = savedRotation;
            this.view.transform.localPosition = savedPosition;

            this.view.transform.DORotateQuaternion(targetRotation, 0.3f);
            this.view.transform.DOLocalMove(targetPosition, 0.3f);
        }

        /// <summary>
        /// Method is using for set scarf wear.
        /// </summary>
        /// <param name="scarfPrefab">Scarf reference.</param>
        public void SetScarf(GameObject scarfPrefab)
        {
            var scarfKey = new PlayerPartKey(PlayerPartType.Scarf);
            if (this.parts.ContainsKey(scarfKey))
            {
                GameObject.Destroy(this.parts[scarfKey]);
            }

            // This requires a Body entry in parts and throws if it is missing. The scarf is
            // parented to the body and nudged 0.17 along local negative Z.
            var spawnedScarf = GameObject.Instantiate(scarfPrefab, this.parts[new PlayerPartKey(PlayerPartType.Body)].transform);
            spawnedScarf.transform.localPosition = new Vector3(0f, 0f, -0.17f);

            this.parts[scarfKey] = spawnedScarf;
        }
    }
}
