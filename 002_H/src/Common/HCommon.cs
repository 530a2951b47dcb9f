using H.Common.API;
using H.Framework;

namespace H.Common
{
    /// <summary>
    /// Entry point to the common controllers. A MonoBehaviour controller is the one placed in
    /// the scene, else one created on a GameObject kept across scene loads; the other controllers
    /// are created on first use.
    /// </summary>
    public static class HCommon
    {
        private static AppController app;
        private static AudioController audio;
        private static ConfigController config;
        private static SocialController social;
        private static H.Common.Analytics.AnalyticsController analytics;
        private static GameController game;
        private static SaveController save;
        private static ShareController share;
        private static WindowsController windows;
        private static CrossPromoController crossPromo;
        private static H.Common.Ads.AdsController ads;

        public static IAppController App
        {
            get { return HFramework.Find(ref app); }
        }

        public static IAudioController Audio
        {
            get { return HFramework.Find(ref audio); }
        }

        public static IConfigController Config
        {
            get { return HFramework.Find(ref config); }
        }

        public static ISocialController Social
        {
            get { return HFramework.Find(ref social); }
        }

        public static H.Common.Controllers.IAnalyticsController Analytics
        {
            get { return analytics ?? (analytics = new H.Common.Analytics.AnalyticsController()); }
        }

        public static GameController Game
        {
            get { return game ?? (game = new GameController()); }
        }

        /// <summary>
        /// The running game's HUD; the game sets it when its scene starts.
        /// </summary>
        public static IGameplayInterface GameplayInterface { get; set; }

        public static SaveController Save
        {
            get { return save ?? (save = new SaveController()); }
        }

        public static ShareController Share
        {
            get { return share ?? (share = new ShareController()); }
        }

        public static WindowsController Windows
        {
            get { return windows ?? (windows = new WindowsController()); }
        }

        public static CrossPromoController CrossPromo
        {
            get { return crossPromo ?? (crossPromo = new CrossPromoController()); }
        }

        public static H.Common.Ads.AdsController Ads
        {
            get { return ads ?? (ads = new H.Common.Ads.AdsController()); }
        }
    }
}
