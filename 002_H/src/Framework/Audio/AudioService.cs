/*
 * Keeps the audio on/off switches and applies them through mixer snapshots, while playback goes to
 * an AudioPlayer built in Awake with this object as parent. Each switch change goes through
 * Refresh, which cancels any pending refresh coroutine and starts a new one. After one frame, that
 * coroutine moves to the snapshot that fits the master, effects and music switches, then fires
 * OnChange. Several changes in the same frame therefore end in a single transition and a single
 * OnChange.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

namespace H.Framework.Audio
{
    internal class AudioService : MonoBehaviour
    {
        [Space]
        [SerializeField]
        AudioMixerGroup sfxMixer;
        [SerializeField]
        AudioMixerGroup musicMixer;
        [Space]
        [SerializeField]
        AudioMixerSnapshot both, sfx, music, none;
        /// <summary>
        /// Seconds each snapshot transition takes.
        /// </summary>
        [SerializeField]
        float transitionDuration = 0.1f;
        [Space]
        [SerializeField]
        AudioSource musicSourcePrefab;
        [SerializeField]
        AudioSource sfxSourcePrefab;

        private AudioPlayer audioPlayer;
        /// <summary>
        /// Switch state lives in AudioSwitch; this class only reacts to changes in it.
        /// </summary>
        private AudioSwitch audioSwitch = new AudioSwitch();
        public UnityEngine.Events.UnityAction OnChange;
        
        private void Awake()
        {
            // Awake has to run before any play call. A component added with AddComponent to an
            // active object runs Awake right away.
            audioPlayer = new AudioPlayer(musicSourcePrefab, sfxSourcePrefab, transform);
        }

        public void PlaySFX(AudioClip clip)
        {
            audioPlayer.PlaySFX(clip);
        }

        public AudioSource PlaySFX(AudioClip clip, float volume)
        {
            return audioPlayer.PlaySFX(clip, volume);
        }

        public AudioSource PlayMusic(AudioClip clip)
        {
            return audioPlayer.PlayMusic(clip);
        }

        public void StopMusic()
        {
            audioPlayer.StopMusic();
        }

        public void SetModeValue(AudioToggleMode mode, bool value)
        {
            audioSwitch.SetModeValue(mode, value);
            Refresh();
        }

        public bool GetModeValue(AudioToggleMode mode)
        {
            // Reading a switch does not start a refresh.
            return audioSwitch.GetModeValue(mode);
        }

        public bool audioEnabled
        {
            get
            {
                return audioSwitch.audioEnabled;
            }
            set
            {
                audioSwitch.audioEnabled = value;
                Refresh();
            }
        }

        public bool sfxEnabled
        {
            get
            {
                return audioSwitch.sfxEnabled;
            }
            set
            {
                audioSwitch.sfxEnabled = value;
                Refresh();
            }
        }

        public bool musicEnabled
        {
            get
            {
                return audioSwitch.musicEnabled;
            }
            set
            {
                audioSwitch.musicEnabled = value;
                Refresh();
            }
        }

        /// <summary>
        /// Sets all three switches with a single refresh.
        /// </summary>
        public void SetEnabled(bool audio, bool sfx, bool music)
        {
            audioSwitch.SetEnabled(audio, sfx, music);
            Refresh();
        }

        public AudioMixerGroup GetSfxMixer()
        {
            return sfxMixer;
        }

        public AudioMixerGroup GetMusicMixer()
        {
            return musicMixer;
        }

        private void Refresh()
        {
            // Stops every coroutine on this component; only refresh coroutines run here, so a
            // newer change replaces one that is still pending.
            StopAllCoroutines();
            StartCoroutine(RefreshCor());
        }
        private IEnumerator RefreshCor()
        {
            // Waits one frame, so that changes made together within the same frame are applied
            // only once.
            yield return 0;
            // Master off overrides both channel switches. A service added at run time has no
            // snapshots to move to.
            if (audioSwitch.audioEnabled)
            {
                if (audioSwitch.sfxEnabled && audioSwitch.musicEnabled)
                {
                    both?.TransitionTo(transitionDuration);
                }
                else if (audioSwitch.sfxEnabled && !audioSwitch.musicEnabled)
                {
                    // For example, master on, effects on and music off selects the sfx snapshot.
                    sfx?.TransitionTo(transitionDuration);
                }
                else if (!audioSwitch.sfxEnabled && audioSwitch.musicEnabled)
                {
                    music?.TransitionTo(transitionDuration);
                }
                else
                {
                    none?.TransitionTo(transitionDuration);
                }
            }
            else
            {
                none?.TransitionTo(transitionDuration);
            }
            // OnChange fires even when no snapshot is set, so listeners hear of every change once
            // its frame has passed.
            if (OnChange != null)
            {
                OnChange.Invoke();
            }
        }
    }
}
