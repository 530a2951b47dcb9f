using System;
using System.Collections.Generic;
using H.Games.Ski2D.Gameplay.Characters.Player.View;
using UnityEngine;

namespace H.Games.Ski2D.Serializable
{
    /// <summary>
    /// The skier's parts by key, kept as two serializable lists of the same length.
    /// </summary>
    [Serializable]
    public class SerializablePlayerParts
    {
        [SerializeField]
        private List<PlayerPartKey> keys = new List<PlayerPartKey>();

        [SerializeField]
        private List<GameObject> parts = new List<GameObject>();

        public bool ContainsKey(PlayerPartKey key)
        {
            return this.keys.Contains(key);
        }

        /// <summary>
        /// Setting a key that is not held yet adds it.
        /// </summary>
        public GameObject this[PlayerPartKey key]
        {
            get
            {
                return this.parts[this.keys.IndexOf(key)];
            }
            set
            {
                if (!this.ContainsKey(key))
                {
                    this.keys.Add(key);
                    this.parts.Add(value);
                    return;
                }

                this.parts[this.keys.IndexOf(key)] = value;
            }
        }
    }
}
