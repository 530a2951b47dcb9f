using System;
using UnityEngine;

namespace H.Games.Ski2D.Auxiliaries
{
    /// <summary>
    /// A serializable float range with both ends inclusive.
    /// </summary>
    [Serializable]
    public class MinMaxRange
    {
        [SerializeField]
        private float min;

        [SerializeField]
        private float max;

        public MinMaxRange(float min, float max)
        {
            this.min = min;
            this.max = max;
        }

        public float Min
        {
            get { return this.min; }
        }

        public float Max
        {
            get { return this.max; }
        }

        /// <summary>
        /// Returns a random value from Min to Max.
        /// </summary>
        public float GetRandom()
        {
            return UnityEngine.Random.Range(this.min, this.max);
        }

        /// <summary>
        /// Returns true when the value lies from Min to Max, both included.
        /// </summary>
        public bool IsInRange(float value)
        {
            return value >= this.min && value <= this.max;
        }
    }
}
