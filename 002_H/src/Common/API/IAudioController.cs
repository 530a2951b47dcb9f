/*
 * Declares the common layer's audio calls: music playback, paired tap-down and tap-up sounds,
 * sound effects by type or by clip, the SFX and music mixer groups, and the per-channel on/off
 * switch.
 */
using H.Framework.Audio;
using UnityEngine;
using UnityEngine.Audio;

namespace H.Common.API
{
    /// <summary>
    /// Music, sound effects and tap sounds, and the SFX and music switches.
    /// </summary>
    public interface IAudioController
    {
        void InitAudio();

        bool GetAudioComponent(AudioToggleMode mode);

        AudioSource PlayMusic(AudioClip musicClip);

        void StopMusic();

        /// <summary>
        /// Returns an id that the matching PlayTapUp call takes as its tapId.
        /// </summary>
        int PlayTapDown();

        void PlayTapUp(int tapId);

        void PlaySFX(SFXType type);

        void PlaySFXClip(AudioController.SFXInfo clipInfo);

        AudioSource PlaySFX(AudioClip clip, float volume);

        void TurnAudioComponent(AudioToggleMode mode, bool val);

        AudioMixerGroup GetSfxMixer();

        AudioMixerGroup GetMusicMixer();
    }
}
