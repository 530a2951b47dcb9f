/*
 * Holds the string keys and fixed values that go into analytics event parameter dictionaries.
 * BaseAnalyticsController and AppController read them when they build events, pairing a key such
 * as PARAM_FIRST with a value such as VALUE_GAMEPLAY or VALUE_LAUNCH. The fields are static
 * strings rather than consts, so callers read them at run time instead of having them compiled in.
 */
using UnityEngine;

namespace H.Common.Analytics
{
    /// <summary>
    /// Class with const values used by the AnalyticsController.
    /// </summary>
    public static class AnalyticsConst
    {
        /// <summary>
        /// Generic slots "st1" to "st3"; PushFocusEvent puts VALUE_GAMEPLAY in the first slot, and
        /// the resume event puts VALUE_LAUNCH there.
        /// </summary>
        public static string PARAM_FIRST = "st1";
        public static string PARAM_SECOND = "st2";
        public static string PARAM_THIRD = "st3";
        public static string PARAM_NAME = "name";
        /// <summary>
        /// Carries the event's number, such as the score cast to int in focus events or 1 in the
        /// launch event.
        /// </summary>
        public static string PARAM_VALUE = "value";
        /// <summary>
        /// AddBaseParameters fills this with the lower-cased analytics sku, or with the lower-cased
        /// game name while a game is running.
        /// </summary>
        public static string PARAM_SKU = "sku";
        /// <summary>
        /// AddBaseParameters currently sends false for this key on every event.
        /// </summary>
        public static string PARAM_HUB_FLAG = "hub";
        /// <summary>
        /// Filled with the saved user UID on every logged event.
        /// </summary>
        public static string PARAM_ID = "id";
        public static string PARAM_ID_TYPE = "id_type";
        /// <summary>
        /// AddBaseParameters sets this to true unless Application.internetReachability is
        /// NotReachable.
        /// </summary>
        public static string PARAM_ONLINE = "online";
        public static string PARAM_SESSIONS = "sessions";
        /// <summary>
        /// These three are format patterns, so string.Format(PARAM_RANK_GAME, "abc") yields
        /// "rank_abc".
        /// </summary>
        public static string PARAM_BEST_SCORE_GAME = "best_score_{0}";
        public static string PARAM_RANK_GAME = "rank_{0}";
        public static string PARAM_GAMES_PLAYED = "games_{0}";
        /// <summary>
        /// CountTouches increments this counter in the game statistics save once for each new
        /// first-finger touch.
        /// </summary>
        public static string PARAM_TAPS = "taps";
        public static string PARAM_GAMES = "games";
        public static string PARAM_BEST_SCORE = "best_score";
        public static string PARAM_CHIPS_ADDED = "chips_added";
        public static string PARAM_CHIPS_SPENT = "chips_spent";
        public static string PARAM_CHIPS = "chips";
        public static string PARAM_BASKETS = "baskets";
        public static string PARAM_TIME = "time";
        public static string PARAM_MAX_COMBO = "max_combo";
        public static string PARAM_FLOORS = "floors";
        public static string PARAM_MAX_FLOORS = "max_floors";

        public static string PARAM_LAST_NAME = "last_name";
        public static string PARAM_FIRST_NAME = "first_name";
        public static string PARAM_EMAIL = "email";
        public static string PARAM_AVATAR_ID = "avatar_id";
        /// <summary>
        /// Internal, so it can only be read from inside the same assembly.
        /// </summary>
        internal static string PARAM_AGE_RANGE = "fb_age_range";

        public static string PARAM_RANK = "rank";

        public static string PARAM_SCORE_PAUSE = "score_when_paused";
        public static string PARAM_SCORE_RESUME = "score_when_resumed";
        public static string PARAM_FINAL_SCORE = "final_score";
        public static string PARAM_SCORE_EXIT = "score_when_exited";

        public static string PARAM_PRESET_ID = "preset_id";
        public static string PARAM_NICKNAME = "nickname";

        public static string PARAM_MENU_ADDONS = "menu_addons";
        public static string PARAM_INGAME_ADDONS = "ingame_addons";



        /// <summary>
        /// The VALUE_ entries are the values paired with the PARAM_ keys. AppController sends
        /// VALUE_MENU and VALUE_EXIT with the quit dialog events.
        /// </summary>
        public static string VALUE_PAUSE = "pause";

        public static string VALUE_GAME_END = "game_end";

        public static string VALUE_LAUNCH = "launch";
        public static string VALUE_MENU = "menu";
        public static string VALUE_GAMEPLAY = "gameplay";

        public static string VALUE_BUTTON = "button";
        public static string VALUE_EXIT = "exit";
        public static string VALUE_OPTIONS = "options";

        public static string VALUE_FACEBOOK = "facebook";
        public static string VALUE_PROFILE = "profile";

        public static string VALUE_CUSTOM = "custom";

        public static string VALUE_OFFLINE_ID = "offline";
        /// <summary>
        /// This has the same text as PARAM_ONLINE, and VALUE_FACEBOOK_ID has the same text as
        /// VALUE_FACEBOOK, so equal strings cannot tell them apart.
        /// </summary>
        public static string VALUE_ONLINE_ID = "online";
        public static string VALUE_FACEBOOK_ID = "facebook";

        public static string VALUE_MONETIZATION = "monetization";
        public static string VALUE_CONTINUE = "continue";
        public static string VALUE_DEATH = "death";
        public static string VALUE_RESTART = "restart";

        public static string VALUE_APP = "app";
        public static string VALUE_CHALLENGE = "challenge";

        public static string VALUE_UNITYADS = "unity_ads";
    }
}
