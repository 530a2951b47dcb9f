using UnityEngine;

namespace H.Framework
{
    /// <summary>
    /// Base of the player's saves: each can be merged with another copy of itself and written to
    /// its local file.
    /// </summary>
    public abstract class AbstractSaveData : ScriptableObject
    {
        /// <summary>
        /// True for saves that stay on the device.
        /// </summary>
        public abstract bool IsLocal { get; }

        public abstract void MergeSave(AbstractSaveData mergeWith);

        public abstract void SaveLocally();
    }
}
