namespace H.Framework.Audio
{
    /// <summary>
    /// Holds the master, SFX and music switches that AudioService turns into a mixer snapshot;
    /// everything starts on.
    /// </summary>
    internal class AudioSwitch
    {
        public bool audioEnabled = true;
        public bool sfxEnabled = true;
        public bool musicEnabled = true;

        public void SetModeValue(AudioToggleMode mode, bool value)
        {
            if (mode == AudioToggleMode.SFX)
            {
                sfxEnabled = value;
            }
            else
            {
                musicEnabled = value;
            }
        }

        public bool GetModeValue(AudioToggleMode mode)
        {
            return mode == AudioToggleMode.SFX ? sfxEnabled : musicEnabled;
        }

        public void SetEnabled(bool audio, bool sfx, bool music)
        {
            audioEnabled = audio;
            sfxEnabled = sfx;
            musicEnabled = music;
        }
    }
}
