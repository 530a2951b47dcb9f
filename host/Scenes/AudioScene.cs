// The first scene's audio and shop, as its scene file would hold them: the audio module and service with the
// mixer's SFX and music groups, its four snapshots and the music and SFX source prefabs (templates under the
// framework object), the audio controller with its SFX list and tap sounds (blank clips with a name and a
// length), and the shop controller.
using System.Collections.Generic;
using H.Common;
using H.Framework.Audio;
using UnityEngine;
using UnityEngine.Audio;

namespace Host
{
    public static partial class Scenes
    {
        static partial void PlaceAudio(GameObject framework)
        {
            AudioMixer mixer = new AudioMixer("AudioMixer");
            AudioMixerGroup sfxGroup = mixer.FindMatchingGroups("SFX")[0];
            AudioMixerGroup musicGroup = mixer.FindMatchingGroups("Music")[0];

            GameObject prefabs = new GameObject("AudioPrefabs");
            prefabs.transform.SetParent(framework.transform);
            AudioSource musicSource = SourcePrefab(prefabs, "MusicSource", musicGroup);
            musicSource.loop = true;
            AudioSource sfxSource = SourcePrefab(prefabs, "SFXSource", sfxGroup);

            framework.AddComponent<AudioModule>();
            GameObject serviceObject = new GameObject("AudioService");
            serviceObject.transform.SetParent(framework.transform);
            AudioService service = serviceObject.AddComponent<AudioService>();
            SetField(service, "sfxMixer", sfxGroup);
            SetField(service, "musicMixer", musicGroup);
            SetField(service, "both", mixer.FindSnapshot("Both"));
            SetField(service, "sfx", mixer.FindSnapshot("SFX"));
            SetField(service, "music", mixer.FindSnapshot("Music"));
            SetField(service, "none", mixer.FindSnapshot("None"));
            SetField(service, "musicSourcePrefab", musicSource);
            SetField(service, "sfxSourcePrefab", sfxSource);

            AudioController controller = framework.AddComponent<AudioController>();
            SetField(controller, "sfxClips", new List<AudioController.SFXInfo>
            {
                Sfx(SFXType.OpenWindow, "window_open", 0.4f, 1f, 0f),
                Sfx(SFXType.CloseWindow, "window_close", 0.3f, 0.8f, 0.15f),
            });
            controller.tapSounds = new List<AudioController.TapSounds>
            {
                new AudioController.TapSounds { downSound = Sfx(SFXType.OpenWindow, "tap_down_1", 0.05f, 1f, 0f), upSound = Sfx(SFXType.OpenWindow, "tap_up_1", 0.05f, 1f, 0f) },
                new AudioController.TapSounds { downSound = Sfx(SFXType.OpenWindow, "tap_down_2", 0.05f, 1f, 0f), upSound = Sfx(SFXType.OpenWindow, "tap_up_2", 0.05f, 1f, 0f) },
            };
        }

        static partial void PlaceShop(GameObject framework)
        {
            framework.AddComponent<ShopController>();
        }

        private static AudioSource SourcePrefab(GameObject parent, string name, AudioMixerGroup group)
        {
            GameObject prefab = new GameObject(name);
            prefab.transform.SetParent(parent.transform);
            AudioSource source = prefab.AddComponent<AudioSource>();
            source.outputAudioMixerGroup = group;
            return source;
        }

        /// <summary>An SFX entry with a blank clip of that name and length (44.1 kHz mono).</summary>
        private static AudioController.SFXInfo Sfx(SFXType type, string clip, float seconds, float volume, float delay)
        {
            return new AudioController.SFXInfo { type = type, clip = AudioClip.Create(clip, (int)(seconds * 44100), 1, 44100, false), volume = volume, delay = delay };
        }
    }
}
