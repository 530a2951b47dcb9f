using System;

namespace H.Internal.Save
{
    /// <summary>
    /// The device's sound settings, both on until changed.
    /// </summary>
    [Serializable]
    public class SystemSettingsSave
    {
        public bool isSFXEnable = true;
        public bool isMusicEnable = true;
    }
}
