using H.Common;
using H.Games.Ski2D.Auxiliaries;
using UnityEngine;

namespace H.Games.Ski2D.Gameplay.Sounds
{
    /// <summary>
    /// Plays the game's sounds as sound effects of the framework's audio.
    /// </summary>
    public class SoundsController : SkiSingleton<SoundsController>
    {
        /// <summary>
        /// One clip a sound type, in the order of SoundType.
        /// </summary>
        [SerializeField]
        private AudioClip[] clips;

        [SerializeField]
        private float volume = 1f;

        public void PlaySound(SoundType type)
        {
            HCommon.Audio.PlaySFX(this.clips[(int)type], this.volume);
        }
    }
}
