using H.Games.Ski2D.Prefabs;
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Colliders
{
    /// <summary>
    /// An object of the slope that a skier can touch; touching it hands its collision type to the
    /// skier. Subclasses with their own trigger handler replace that hand-over.
    /// </summary>
    public class BasicCollider : MonoBehaviour
    {
        public CollisionType collisionType;

        /// <summary>
        /// True when an object spawning over this one may remove it.
        /// </summary>
        public bool canBeDestroyedOnSpawning;

        [SerializeField]
        protected bool getOverlapedCollidersOnStart = true;

        /// <summary>
        /// True for objects that GameplayPrefabs spawned, which go back to its pool.
        /// </summary>
        public bool CanBeStoredInPool
        {
            get { return GameplayPrefabs.GetInstance().IsPooled(this.gameObject); }
        }

        private void Start()
        {
            this.OnStart();
        }

        protected virtual void OnStart()
        {
        }

        /// <summary>
        /// Runs the start of an object that GameplayPrefabs takes back out of its pool, as Start
        /// does for a new one.
        /// </summary>
        public void StartFromPool()
        {
            this.OnStart();
        }

        public void StoreInPool()
        {
            GameplayPrefabs.GetInstance().StoreObject(this.gameObject);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            CollidersUtility.HitCharacter(other.gameObject, this.collisionType, this.gameObject);
        }
    }
}
