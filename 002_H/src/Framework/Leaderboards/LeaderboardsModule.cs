using H.Internal;
using UnityEngine;

namespace H.Framework.Leaderboards
{
    /// <summary>
    /// Leaderboards of the signed-in player.
    /// </summary>
    public class LeaderboardsModule
    {
        /// <summary>
        /// The player the leaderboards are kept for; null until InitLeaderboards.
        /// </summary>
        public string PlayerID { get; private set; }

        /// <summary>
        /// Runs after sign-in and takes the signed-in user as the leaderboards' player.
        /// </summary>
        public void InitLeaderboards()
        {
            PlayerID = HInternal.Save.UID;
            Debug.Log("Leaderboards: player " + PlayerID);
        }
    }
}
