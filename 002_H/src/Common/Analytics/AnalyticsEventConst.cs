/*
 * Lists the event names passed as the first argument of the analytics logging calls. Most names
 * pair an opened or clicked event with a closed event, or an on event with an off event.
 * ADDON_ACTIVATED is a pattern that the addon names fill in. The field names do not always match
 * the text sent: VIDEO_ENDED sends "video_finished", and SUPPORT_CLICK sends
 * "contact_support_clicked". Dashboards therefore see the string values, not the identifiers.
 */
using UnityEngine;

namespace H.Common.Analytics
{
    /// <summary>
    /// Class with event names, that's being tracked by the game
    /// </summary>
    public static class AnalyticsEventConst
    {
        /// <summary>
        /// BaseAnalyticsController sends LAUNCH once, after it subscribes to events, with st1
        /// "launch" and value 1.
        /// </summary>
        public static string LAUNCH = "launch";
        /// <summary>
        /// Sent from OnApplicationFocus when focus returns after initialisation. It is a separate
        /// name from GAME_RESUME ("game_resume").
        /// </summary>
        public static string RESUME = "resume";
        public static string LAUNCH_OPENED = "launch_opened";
        public static string BACK_OPENED = "back_opened";

        public static string VIDEO_STARTED = "video_started";
        /// <summary>
        /// The field is named ENDED, but the event text is "video_finished".
        /// </summary>
        public static string VIDEO_ENDED = "video_finished";

        public static string RANK_CLICKED = "rank_clicked";
        public static string RANK_CLOSED = "rank_closed";

        public static string OPTIONS_CLICK = "options_clicked";
        public static string OPTIONS_CLOSED = "options_closed";

        public static string INFO_CLICK = "info_clicked";
        public static string INFO_DISPLAYED = "info_displayed";
        public static string PLAY_CLICKED = "play_clicked";
        public static string INFO_CLOSED = "info_closed";
        public static string GAME_RETURNED = "game_returned";

        /// <summary>
        /// The music and sound pairs use the longer "_turned_off" and "_turned_on" texts.
        /// </summary>
        public static string MUSIC_OFF = "music_turned_off";
        public static string MUSIC_ON = "music_turned_on";

        public static string SOUND_OFF = "sound_turned_off";
        public static string SOUND_ON = "sound_turned_on";

        public static string ABOUT_CLICK = "about_clicked";
        public static string ABOUT_CLOSED = "about_closed";

        public static string SUPPORT_CLICK = "contact_support_clicked";

        /// <summary>
        /// OnGamePaused sends this pair when the pause came from losing focus, and sends
        /// GAME_PAUSED or GAME_RESUME otherwise.
        /// </summary>
        public static string FOCUS_LOST = "focus_lost";
        public static string FOCUS_RESUMED = "focus_resumed";

        /// <summary>
        /// AppController logs these three names from the Escape quit dialog: when the dialog is
        /// shown, when the user cancels, and when the user confirms.
        /// </summary>
        public static string GAME_EXIT_DISPLAYED = "game_exit_displayed";
        public static string GAME_EXIT_YES = "game_exit_yes";
        public static string GAME_EXIT_NO = "game_exit_no";


        public static string GAME_PAUSED = "game_paused";
        public static string GAME_RESUME = "game_resume";
        /// <summary>
        /// GAME_EXITED is a distinct name from GAME_EXIT_YES, which AppController sends when
        /// leaving through the dialog.
        /// </summary>
        public static string GAME_EXITED = "game_exited";

        public static string GAME_STARTED = "game_started";
        public static string GAME_FINISHED = "game_finished";
        public static string GAME_CONTINUED = "game_continued";

        public static string BACK_TO_HUB = "back_to_hub_button";

        public static string COMBO = "combo";

        public static string BASKET_HIT = "basket_hit";

        /// <summary>
        /// FB_CONNECT_SUCCESS sends "fb_connect_completed", not "success".
        /// </summary>
        public static string FB_CONNECT_INIT = "fb_connect_initiated";
        public static string FB_CONNECT_FAILED = "fb_connect_failed";
        public static string FB_CONNECT_SUCCESS = "fb_connect_completed";
        public static string FB_CONNECT_AGE_RANGE = "fb_connect_age_range";

        public static string PROFILE_OPENED = "profile_opened";
        public static string NAME_CHANGED = "name_changed";
        public static string AVATAR_CHANGED = "avatar_changed";

        public static string PRESETS_CLICKED = "presets_clicked";
        public static string PRESETS_CLOSED = "presets_closed";
        public static string PRESET_CHOSEN = "preset_chosen";
        public static string PRESET_UNLOCKED = "preset_unlocked";
        public static string PRESET_LOCKED = "preset_locked";

        /// <summary>
        /// Format pattern filled with one of the addon names below. For example,
        /// string.Format(ADDON_ACTIVATED, ADDON_UNDO) gives "undo_activated".
        /// </summary>
        public static string ADDON_ACTIVATED = "{0}_activated";

        public static string ADDON_HEADSTART = "headstart";
        public static string ADDON_COIN_DOUBLER = "coin_doubler";
        public static string ADDON_INSURANCE = "insurance";
        public static string ADDON_UNDO = "undo";
        public static string ADDON_TIME_LAPSE = "time_lapse";


        /// <summary>
        /// The event text adds "_clicked" to the field name.
        /// </summary>
        public static string SEND_CHALLENGE = "send_challenge_clicked";
    }
}
