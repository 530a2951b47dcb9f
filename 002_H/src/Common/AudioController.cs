using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using H.Common.API;
using UnityEngine.Audio;
using H.Framework.Audio;
using H.Framework;
using H.Internal;

namespace H.Common
{
    /// <summary>
    /// Class that handles music and sfx controllers
    /// </summary>
    public class AudioController : MonoBehaviour, IAudioController
    {
        /// <summary>
        /// Class - container for audio clip and other useful variables
        /// </summary>
        [System.Serializable]
        public class SFXInfo
        {
            public SFXType type;
            public AudioClip clip;
            public float volume;
            public float delay;
        }


        [SerializeField]
        private List<SFXInfo> sfxClips;
        private Dictionary<SFXType, SFXInfo> sfxDictionary;

        //Tap sounds
        [System.Serializable]
        public class TapSounds
        {
            public SFXInfo downSound;
            public SFXInfo upSound;
        }

        public List<TapSounds> tapSounds;
        private bool isQuitting;

        private float lastTapUpSoundTime;
        [SerializeField]
        private float tapUpSoundMinDelay = 0.2f;

        private void Awake()
        {
            // Saved audio settings are applied only after sign-in completes, not in Awake.
            HCommon.App.OnSignInCompleted += SetSavedAudioSettings;
            BuildSFXDictionaries(); // Create a map of audio clips that are being used in this game
        }

        /// <summary>
        /// Makes the audio module find or create its audio service before the first sound.
        /// </summary>
        public void InitAudio()
        {
            HFramework.Audio.InitializeModule();
        }

        /// <summary>
        /// Builds Dictionaries from all SFX clips, for faster search upon request
        /// </summary>
        private void BuildSFXDictionaries()
        {
            sfxDictionary = new Dictionary<SFXType, SFXInfo>();
            foreach (SFXInfo sfxContainer in sfxClips)
            {
                // Indexer assignment, so a duplicate type does not throw; the last entry in the
                // list wins.
                sfxDictionary[sfxContainer.type] = sfxContainer;
            }
        }

        /// <summary>
        /// Sets the saved SFX and Music settings
        /// </summary>
        private void SetSavedAudioSettings()
        {
            H.Internal.Save.SystemSettingsSave systemSettings = HInternal.Save.GetSystemSettings();
            TurnAudioComponent(AudioToggleMode.SFX, systemSettings.isSFXEnable);
            TurnAudioComponent(AudioToggleMode.Music, systemSettings.isMusicEnable);
        }

        /// <summary>
        /// Gets current value of SFX or Music audio source
        /// </summary>
        /// <returns><c>true</c>, if audio component's flag is <c>true</c>, <c>false</c> otherwise.</returns>
        /// <param name="mode">SFX/Music identifier</param>
        public bool GetAudioComponent(H.Framework.Audio.AudioToggleMode mode)
        {
            return HFramework.Audio.GetModeValue(mode);
        }

        /// <summary>
        /// Plays the music.
        /// </summary>
        /// <param name="musicClip">Music clip.</param>
        public AudioSource PlayMusic(AudioClip musicClip)
        {
            return HFramework.Audio.PlayMusic(musicClip);
        }

        /// <summary>
        /// Stops the music.
        /// </summary>
        public void StopMusic()
        {
            HFramework.Audio.StopMusic();
        }

        /// <summary>
        /// Plays the tap down sound, used for pointer down actions in UI
        /// </summary>
        /// <returns>Unique play identifier</returns>
        public int PlayTapDown()
        {
            // -1 marks "no sound"; PlayTapUp ignores negative ids.
            if (tapSounds.Count == 0)
            {
                return -1;
            }

            // The int overload excludes the upper bound, so the index is always valid.
            int soundIndex = Random.Range(0, tapSounds.Count);

            PlaySFXClip(tapSounds[soundIndex].downSound);

            return soundIndex;
        }

        /// <summary>
        /// Plays the tap up sound, used for pointer up actions in UI.
        /// </summary>
        public void PlayTapUp(int tapId)
        {
            // Up sounds are throttled by scaled Time.time, e.g. with 0.2 s two clicks 0.1 s apart
            // play only one up sound; an out-of-range id is ignored.
            if (tapId >= 0 && tapSounds.Count > tapId && Time.time >= lastTapUpSoundTime + tapUpSoundMinDelay)
            {
                PlaySFXClip(tapSounds[tapId].upSound);
                lastTapUpSoundTime = Time.time;
            }
        }

        /// <summary>
        /// Plays one of many world SFX from dictionary
        /// </summary>
        public void PlaySFX(SFXType type)
        {
            if (!sfxDictionary.ContainsKey(type))
            {
                return;
            }

            PlaySFXClip(sfxDictionary[type]);
        }

        /// <summary>
        /// Plays audio container with volume
        /// </summary>
        /// <param name="clipInfo"></param>
        public void PlaySFXClip(SFXInfo clipInfo)
        {
            // A zero delay plays at once; any other delay starts a coroutine on this object, so
            // destroying it cancels pending sounds.
            if (Mathf.Approximately(clipInfo.delay, 0))
            {
                PlaySFX(clipInfo.clip, clipInfo.volume);
            }
            else
            {
                StartCoroutine(PlaySFXWithDelay(clipInfo.clip, clipInfo.volume, clipInfo.delay));
            }
        }

        private IEnumerator PlaySFXWithDelay(AudioClip clip, float volume, float delay)
        {
            // Realtime wait, so delayed sounds still play while timeScale is 0.
            yield return new WaitForSecondsRealtime(delay);
            PlaySFX(clip, volume);
        }

        /// <summary>
        /// Plays the SFX from AudioClip
        /// </summary>
        public AudioSource PlaySFX(AudioClip clip, float volume)
        {
            return HFramework.Audio.PlaySFX(clip, volume);
        }

        /// <summary>
        /// Turns SFX or Music on or off.
        /// </summary>
        /// <param name="mode">SFX/Music identifier</param>
        /// <param name="val">Whether the audio is enabled</param>
        public void TurnAudioComponent(AudioToggleMode mode, bool val)
        {
            HFramework.Audio.SetModeValue(mode, val);
        }

        /// <summary>
        /// Gets SFX audio mixer
        /// </summary>
        /// <returns>The sfx mixer.</returns>
        public AudioMixerGroup GetSfxMixer()
        {
            return HFramework.Audio.GetSfxMixer();
        }

        /// <summary>
        /// Gets Music audio mixer
        /// </summary>
        /// <returns>The music mixer.</returns>
        public AudioMixerGroup GetMusicMixer()
        {
            return HFramework.Audio.GetMusicMixer();
        }

        void OnApplicationQuit()
        {
            isQuitting = true;
        }

        private void OnDestroy()
        {
            if (!isQuitting)
            {
                // Not unsubscribed on quit, since the app controller may already be gone.
                HCommon.App.OnSignInCompleted -= SetSavedAudioSettings;
            }
        }
    }
}
