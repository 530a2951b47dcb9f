using H.Common;
using H.Framework;
using H.Framework.Auth;
using UnityEngine;

namespace H.Internal.Save
{
    /// <summary>
    /// The signed-in user and the device-wide saves: profile statistics and system settings.
    /// </summary>
    public class InternalSaveModule
    {
        private const string PROFILE_STATISTICS = "profile_statistics";
        private const string SYSTEM_SETTINGS = "system_settings";

        /// <summary>
        /// Null until the auth module has signed the player in.
        /// </summary>
        public AuthUser CurrentUser
        {
            get { return HFramework.Auth.CurrentUser; }
        }

        public string UID
        {
            get { return CurrentUser.uid; }
        }

        public StatisticsSaveData GetProfileStatisticsSave()
        {
            return HFramework.PlayerSave.GetSave(PROFILE_STATISTICS, ScriptableObject.CreateInstance<StatisticsSaveData>);
        }

        public SystemSettingsSave GetSystemSettings()
        {
            return HFramework.PlayerSave.GetSave(SYSTEM_SETTINGS, () => new SystemSettingsSave());
        }
    }
}
