/*
 * Hub-level config asset naming the hub scene, listing the games shown there, and holding reminder
 * timings in minutes. Each GameInfo entry links to its game's config by name rather than by asset
 * reference.
 */
using System.Collections.Generic;
using UnityEngine;

namespace H.Framework.Config
{
    [CreateAssetMenu(fileName = "GameHubConfig.asset", menuName = "Dorrania/Config/GameHubConfig")]
    public class GameHubConfig : AbstractConfig
    {
        [SerializeField]
        private string hubSceneName;

        [SerializeField]
        private List<GameInfo> gamesInfo;

        [SerializeField]
        private int minutesToShowSignInReminder;

        /// <summary>
        /// A list, unlike the sign-in reminder, so several reminder times can be set.
        /// </summary>
        [SerializeField]
        private List<int> minutesToShowFacebookLoginReminder;

        public List<GameInfo> GamesInfo
        {
            get { return gamesInfo; }
        }

        public string HubSceneName
        {
            get { return hubSceneName; }
        }

        public int MinutesToShowSignInReminder
        {
            get { return minutesToShowSignInReminder; }
        }

        public List<int> MinutesToShowFacebookLoginReminder
        {
            get { return minutesToShowFacebookLoginReminder; }
        }

        [System.Serializable]
        public class GameInfo
        {
            public bool isUnlocked;
            public string bundleIdentifier;
            public string gameName;
            public bool isGameTile;

            /// <summary>
            /// Resolved on every read by looking up gameName through HFramework.Config; nothing is
            /// cached, and gameName must match a game config's name.
            /// </summary>
            public GameConfig GameConfig
            {
                get { return HFramework.Config.GetGameConfig<GameConfig>(gameName); }
            }
        }
    }
}
