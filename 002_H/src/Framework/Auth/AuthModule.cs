using System.Collections.Generic;
using Facebook.Unity;
using H.Common;
using H.Common.Analytics;
using H.Internal;
using UnityEngine;
using UnityEngine.Events;

namespace H.Framework.Auth
{
    /// <summary>
    /// Signs the player in as this device's offline user, and connects or disconnects Facebook.
    /// </summary>
    public class AuthModule
    {
        private const string USER_SAVE = "user";

        private AuthUser currentUser;

        /// <summary>
        /// Null until InitAuth has run.
        /// </summary>
        public AuthUser CurrentUser
        {
            get { return currentUser; }
        }

        public UnityAction SignOutHandler { get; set; }

        /// <summary>
        /// Called after a Facebook sign-in with whether this Facebook user signs in here for the
        /// first time.
        /// </summary>
        public UnityAction<bool> SignInFBHandler { get; set; }

        public bool IsFBAuthenticated
        {
            get { return FB.IsLoggedIn; }
        }

        /// <summary>
        /// Signs in the device's user, whose id is the device id, or a new GUID where the device
        /// has none, kept in the user save; then raises OnSignInCompleted.
        /// </summary>
        public void InitAuth()
        {
            currentUser = HFramework.PlayerSave.GetSave(USER_SAVE, () => new AuthUser());

            if (string.IsNullOrEmpty(currentUser.uid))
            {
                string deviceId = SystemInfo.deviceUniqueIdentifier;
                currentUser.uid = string.IsNullOrEmpty(deviceId) ? System.Guid.NewGuid().ToString() : deviceId;
                HFramework.PlayerSave.SaveLocally(currentUser);
            }

            StatisticsSaveData statistics = HInternal.Save.GetProfileStatisticsSave();

            if (string.IsNullOrEmpty(statistics.IDType))
            {
                statistics.IDType = AnalyticsConst.VALUE_OFFLINE_ID;
            }

            if (HCommon.App.OnSignInCompleted != null)
            {
                HCommon.App.OnSignInCompleted();
            }
        }

        /// <summary>
        /// Logs in to Facebook, initialising the SDK first when needed.
        /// </summary>
        public void SignInFacebook()
        {
            if (!FB.IsInitialized)
            {
                FB.Init(SignInFacebook);
                return;
            }

            FB.LogInWithReadPermissions(new List<string> { "public_profile" }, OnFBLogIn);
        }

        public void SignOut()
        {
            FB.LogOut();

            if (SignOutHandler != null)
            {
                SignOutHandler();
            }
        }

        /// <summary>
        /// A cancelled or failed login only logs a warning.
        /// </summary>
        private void OnFBLogIn(ILoginResult result)
        {
            if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
            {
                Debug.LogWarning("Facebook sign-in failed: " + (result.Cancelled ? "cancelled" : result.Error));
                return;
            }

            bool firstTimeSignIn = currentUser.facebookId != result.AccessToken.UserId;
            currentUser.facebookId = result.AccessToken.UserId;
            HFramework.PlayerSave.SaveLocally(currentUser);

            if (SignInFBHandler != null)
            {
                SignInFBHandler(firstTimeSignIn);
            }
        }
    }
}
