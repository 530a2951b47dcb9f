/*
 * Plays sound for the audio service using one music source, made at construction, and a growing
 * pool of effect sources, all parented under the given container. An effect reuses the first
 * pooled source that is not playing, and otherwise adds a new one. The pool therefore grows to the
 * largest number of effects ever playing at once and never shrinks.
 */
using System.Collections.Generic;
using UnityEngine;

namespace H.Framework.Audio
{
    internal class AudioPlayer
    {
        AudioSource sfxSourcePrefab;
        List<AudioSource> audioSourcePool = new List<AudioSource>();
        Transform container;
        AudioSource musicAudioSource;

        public AudioPlayer(AudioSource musicSourcePrefab, AudioSource sfxSourcePrefab, Transform container)
        {
            this.sfxSourcePrefab = sfxSourcePrefab;
            this.container = container;
            // The music source is created right away; effect sources are created only when needed.
            musicAudioSource = InstantiateSource(musicSourcePrefab);
        }
        public void PlaySFX(AudioClip clip)
        {
            GetSFXAudioSource().PlayOneShot(clip);
        }
        public AudioSource PlaySFX(AudioClip clip, float volume)
        {
            // Volume is clamped to 0..1, so 1.5 plays at 1 and -0.2 plays at 0.
            if (volume > 1)
            {
                volume = 1;
            }
            if (volume < 0)
            {
                volume = 0;
            }
            var source = GetSFXAudioSource();
            source.volume = volume;
            source.PlayOneShot(clip);
            return source;
        }
        public AudioSource PlayMusic(AudioClip clip)
        {
            musicAudioSource.clip = clip;
            musicAudioSource.Play();
            return musicAudioSource;
        }
        public void StopMusic()
        {
            musicAudioSource.Stop();
        }
        private AudioSource GetSFXAudioSource()
        {
            foreach (var item in audioSourcePool)
            {
                if (!item.isPlaying)
                {
                    // Volume is reset to 1 because the volume overload leaves its value on the
                    // source, and a reused source would otherwise carry it into a later plain
                    // call.
                    item.volume = 1;
                    return item;
                }
            }
            return InstantiateSFXAudioSource();
        }
        private AudioSource InstantiateSFXAudioSource()
        {
            var audioSource = InstantiateSource(sfxSourcePrefab);
            audioSourcePool.Add(audioSource);
            return audioSource;
        }
        /// <summary>
        /// A service added at run time has no prefabs, so it plays on plain sources.
        /// </summary>
        private AudioSource InstantiateSource(AudioSource prefab)
        {
            if (prefab == null)
            {
                var source = new GameObject("AudioSource");
                source.transform.SetParent(container);
                return source.AddComponent<AudioSource>();
            }
            // Instantiating copies the prefab's settings, such as its output mixer group, onto
            // every new source.
            return GameObject.Instantiate(prefab, container);
        }
    }
}
