/*
 * Front for the audio service. Every call resolves the service through the AudioService property
 * and then forwards the call unchanged. The property finds an existing AudioService in the scene
 * or, failing that, adds one to this object. Resolution is lazy and cached after the first
 * success, so the module works whether or not the scene set up a service.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace H.Framework.Audio
{
    public class AudioModule : MonoBehaviour, IModule
    {
        private AudioService audioService;

        private AudioService AudioService
        {
            get
            {
                InitializeModule();
                return audioService;
            }
        }
        
        public void InitializeModule()
        {
            if (audioService == null)
            {
                // FindObjectOfType returns the first active instance it finds, so with several
                // services in the scene this code does not fix which one is used.
                audioService = FindObjectOfType<AudioService>();
            }

            if (audioService == null)
            {
                // An added service has no inspector references, so its prefabs, mixers and
                // snapshots stay unset; it plays on plain sources.
                audioService = gameObject.AddComponent<AudioService>();
            }
        }

        public void SetModeValue(AudioToggleMode toggleMode, bool val)
        {
            this.AudioService.SetModeValue(toggleMode, val);
        }

        public bool GetModeValue(AudioToggleMode toggleMode)
        {
            return this.AudioService.GetModeValue(toggleMode);
        }

        public void PlaySFX(AudioClip clip)
        {
            this.AudioService.PlaySFX(clip);
        }

        public AudioSource PlaySFX(AudioClip clip, float volume)
        {
            return this.AudioService.PlaySFX(clip, volume);
        }

        public AudioSource PlayMusic(AudioClip clip)
        {
            return this.AudioService.PlayMusic(clip);
        }

        public void StopMusic()
        {
            this.AudioService.StopMusic();
        }

        /// <summary>
        /// Reads and writes go straight to the service's field, so assigning replaces any listener
        /// already set; the service fires it after each switch change takes effect.
        /// </summary>
        public UnityEngine.Events.UnityAction OnChange
        {
            get
            {
                return this.AudioService.OnChange;
            }
            set
            {
                this.AudioService.OnChange = value;
            }
        }

        public AudioMixerGroup GetSfxMixer()
        {
            return this.AudioService.GetSfxMixer();
        }

        public AudioMixerGroup GetMusicMixer()
        {
            return this.AudioService.GetMusicMixer();
        }

    }
}
