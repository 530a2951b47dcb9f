/*
 * Drives audio through HCommon.Audio, HFramework.Audio and a bare AudioModule: SFX by type on
 * pooled sources, reuse and volume capping for a repeated clip, tap sounds, music, and toggles
 * whose mixer snapshot and OnChange follow a frame later. PlayingSfx counts playing pooled sources
 * under the AudioService object, which most assertions rely on. The last test shows a module with
 * no service in its scene adding one that plays.
 */
using System.Linq;
using H.Common;
using H.Framework;
using H.Framework.Audio;
using H.Internal;
using UnityEngine;
using Xunit;

namespace Tests.Framework
{
    public class AudioTests
    {
        /// <summary>The pooled SFX sources of the first scene's audio service that are playing.</summary>
        private static int PlayingSfx()
        {
            // Only sources named SFXSource count, so music sources are left out.
            return GameObject.Find("AudioService").GetComponentsInChildren<AudioSource>().Count(s => s.name.StartsWith("SFXSource") && s.isPlaying);
        }

        [Fact]
        public void SfxPlayByTypeAfterTheirDelayAndTapUpsAreThrottled()
        {
            TestHost.Start();
            // OpenWindow plays at once and is done within half a second.
            HCommon.Audio.PlaySFX(SFXType.OpenWindow);
            Assert.Equal(1, PlayingSfx());
            EngineLoop.Run(0.5f);
            Assert.Equal(0, PlayingSfx());

            // The unknown type 99 plays nothing and CloseWindow does not start at once; it starts
            // after 0.2 s with timeScale 0, so its delay runs on unscaled time.
            HCommon.Audio.PlaySFX((SFXType)99);
            HCommon.Audio.PlaySFX(SFXType.CloseWindow);
            Assert.Equal(0, PlayingSfx());
            Time.timeScale = 0;
            EngineLoop.Run(0.2f);
            Assert.Equal(1, PlayingSfx());
            EngineLoop.Run(0.5f);
            Time.timeScale = 1;

            AudioClip clip = AudioClip.Create("blank", 4410, 1, 44100, false);
            // Playing the same clip again 0.2 s later returns the same source, and volume 1.5 is
            // capped at 1.
            AudioSource quiet = HCommon.Audio.PlaySFX(clip, 0.5f);
            Assert.Equal(0.5f, quiet.volume);
            EngineLoop.Run(0.2f);
            AudioSource loud = HCommon.Audio.PlaySFX(clip, 1.5f);
            Assert.Same(quiet, loud);
            Assert.Equal(1f, loud.volume);
            EngineLoop.Run(0.2f);

            int tap = HCommon.Audio.PlayTapDown();
            Assert.InRange(tap, 0, 1);
            HCommon.Audio.PlayTapUp(tap);
            HCommon.Audio.PlayTapUp(tap);
            // Two tap-ups with the same index right away leave two sources playing; one more after
            // 0.25 s leaves one.
            Assert.Equal(2, PlayingSfx());
            EngineLoop.Run(0.25f);
            HCommon.Audio.PlayTapUp(tap);
            Assert.Equal(1, PlayingSfx());
        }

        [Fact]
        public void MusicPlaysAndSwitchesPickTheSnapshotAFrameLater()
        {
            TestHost.Start();
            AudioClip song = AudioClip.Create("song", 441000, 2, 44100, false);
            AudioSource music = HCommon.Audio.PlayMusic(song);
            Assert.True(music.isPlaying);
            Assert.Same(song, music.clip);
            HCommon.Audio.StopMusic();
            Assert.False(music.isPlaying);

            int changes = 0;
            HFramework.Audio.OnChange += () => changes++;
            var mixer = HCommon.Audio.GetSfxMixer().audioMixer;
            // The flag changes at once but OnChange and the snapshot wait a frame: SFX off gives
            // Music, then both off gives None.
            HCommon.Audio.TurnAudioComponent(AudioToggleMode.SFX, false);
            Assert.False(HCommon.Audio.GetAudioComponent(AudioToggleMode.SFX));
            Assert.Equal(0, changes);
            TestHost.Frames(1);
            Assert.Equal("Music", mixer.CurrentSnapshot.name);
            Assert.Equal(1, changes);
            HCommon.Audio.TurnAudioComponent(AudioToggleMode.Music, false);
            TestHost.Frames(1);
            Assert.Equal("None", mixer.CurrentSnapshot.name);

            H.Internal.Save.SystemSettingsSave settings = HInternal.Save.GetSystemSettings();
            settings.isSFXEnable = true;
            settings.isMusicEnable = false;
            // Sign-in rereads the saved settings, so SFX on and music off switch the snapshot to
            // SFX on the next frame.
            HCommon.App.OnSignInCompleted();
            TestHost.Frames(1);
            Assert.True(HCommon.Audio.GetAudioComponent(AudioToggleMode.SFX));
            Assert.False(HCommon.Audio.GetAudioComponent(AudioToggleMode.Music));
            Assert.Equal("SFX", mixer.CurrentSnapshot.name);
        }

        [Fact]
        public void AModuleInASceneWithoutAServiceAddsOneThatPlays()
        {
            TestHost.Start();
            Object.Destroy(GameObject.Find("AudioService"));
            // Object.Destroy takes effect at the end of a frame, so one frame passes before the
            // module is built.
            TestHost.Frames(1);
            AudioModule module = new GameObject("Audio").AddComponent<AudioModule>();
            AudioClip clip = AudioClip.Create("blank", 4410, 1, 44100, false);
            Assert.True(module.PlayMusic(clip).isPlaying);
            Assert.True(module.PlaySFX(clip, 1f).isPlaying);
            int changes = 0;
            module.OnChange += () => changes++;
            module.SetModeValue(AudioToggleMode.Music, false);
            TestHost.Frames(1);
            Assert.Equal(1, changes);
        }
    }
}
