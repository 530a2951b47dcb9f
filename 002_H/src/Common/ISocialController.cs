/*
 * Declares Facebook sign-in and sign-out, and profile fetches for picture, name and age range,
 * with callback properties for login, name, picture and sign-out.
 */
using UnityEngine.Events;

namespace H.Common
{
    /// <summary>
    /// Facebook sign-in and the profile data fetched after it.
    /// </summary>
    public interface ISocialController
    {
        UnityAction<bool> OnLogInFBCompleted { get; set; }

        UnityAction<string> OnFBNameFetched { get; set; }

        UnityAction<string> OnFBPictureFetched { get; set; }

        UnityAction OnSignOut { get; set; }

        void InitSocialController();

        void LogInFacebook();

        void FetchProfilePicture();

        void FetchProfileName();

        void FetchProfileAgeRange();

        bool IsFBLoggedIn();

        void LogOutFacebook();
    }
}
