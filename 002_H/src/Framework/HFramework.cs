/*
 * Gives each framework module through its own static property and keeps it in a static field for
 * the rest of the run. Plain-class modules are built with new the first time their getter runs and
 * are never rebuilt. The six MonoBehaviour modules go through Find, which checks the cached field
 * with Unity's overloaded ==, so a module destroyed along with its scene is found again or
 * recreated on the next get. No getter runs any setup on the module it returns; callers such as
 * Economy.Init do that themselves.
 */
using UnityEngine;

namespace H.Framework
{
    /// <summary>
    /// Entry point to the framework modules. A MonoBehaviour module is the one placed in the
    /// scene, else one created on a GameObject kept across scene loads; the other modules are
    /// created on first use.
    /// </summary>
    public static class HFramework
    {
        /// <summary>
        /// Cached modules. The MonoBehaviour ones should be read only through Find, which replaces
        /// them once Unity has destroyed them.
        /// </summary>
        private static H.Framework.Analytics.AnalyticsModule analytics;
        private static H.Framework.Audio.AudioModule audio;
        private static H.Framework.Config.ConfigModule config;
        private static H.Framework.CrossPromo.CrossPromoService crossPromo;
        private static H.Framework.Ads.AdsModule ads;
        private static H.Framework.Economy.EconomyModule economy;
        private static H.Framework.Database.DatabaseModule database;
        private static H.Framework.Auth.AuthModule auth;
        private static H.Framework.Leaderboards.LeaderboardsModule leaderboards;
        private static H.Framework.PlayerSave.PlayerSaveModule playerSave;
        private static H.Framework.Scenes.ScenesModule scenes;
        private static H.Framework.Windows.WindowsModule windows;

        public static H.Framework.Analytics.AnalyticsModule Analytics
        {
            // ?? suits plain classes only. It skips Unity's overloaded null check, so for a
            // component it would keep returning a destroyed one.
            get { return analytics ?? (analytics = new H.Framework.Analytics.AnalyticsModule()); }
        }

        public static H.Framework.Audio.AudioModule Audio
        {
            get { return Find(ref audio); }
        }

        public static H.Framework.Config.ConfigModule Config
        {
            get { return Find(ref config); }
        }

        public static H.Framework.CrossPromo.CrossPromoService CrossPromo
        {
            get { return Find(ref crossPromo); }
        }

        public static H.Framework.Ads.AdsModule Ads
        {
            get { return Find(ref ads); }
        }

        public static H.Framework.Economy.EconomyModule Economy
        {
            get { return economy ?? (economy = new H.Framework.Economy.EconomyModule()); }
        }

        public static H.Framework.Database.DatabaseModule Database
        {
            get { return database ?? (database = new H.Framework.Database.DatabaseModule()); }
        }

        public static H.Framework.Auth.AuthModule Auth
        {
            get { return auth ?? (auth = new H.Framework.Auth.AuthModule()); }
        }

        public static H.Framework.Leaderboards.LeaderboardsModule Leaderboards
        {
            get { return leaderboards ?? (leaderboards = new H.Framework.Leaderboards.LeaderboardsModule()); }
        }

        public static H.Framework.PlayerSave.PlayerSaveModule PlayerSave
        {
            get { return Find(ref playerSave); }
        }

        public static H.Framework.Scenes.ScenesModule Scenes
        {
            get { return scenes ?? (scenes = new H.Framework.Scenes.ScenesModule()); }
        }

        public static H.Framework.Windows.WindowsModule Windows
        {
            get { return Find(ref windows); }
        }

        /// <summary>
        /// The component of type T placed in the scene, else one on a new GameObject kept across
        /// scene loads. The cached one is reused until it is destroyed.
        /// </summary>
        internal static T Find<T>(ref T cached) where T : MonoBehaviour
        {
            if (cached == null)
            {
                // FindObjectOfType searches active objects only, so a module on an inactive
                // GameObject is not found and a second one is created below.
                cached = Object.FindObjectOfType<T>();
            }

            if (cached == null)
            {
                GameObject holder = new GameObject(typeof(T).Name);
                // Keeping the holder across scene loads lets the cached reference outlive the
                // scene that first asked for it.
                Object.DontDestroyOnLoad(holder);
                cached = holder.AddComponent<T>();
            }

            return cached;
        }
    }
}
