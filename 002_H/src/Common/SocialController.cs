/*
 * Signs in and out of Facebook through the framework's auth module and requests the player's name,
 * picture and age range from the Graph API, passing each result to its callback.
 * InitSocialController hooks OnFbSignInCompleted onto the sign-in handler. Each completed sign-in
 * then starts all three requests, marks the profile statistics ID type as Facebook and calls
 * onLogInFBCompleted. Because the requests are asynchronous, their results can arrive in any order
 * and after the login callback has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using H.Common.Analytics;
using H.Framework;
using H.Internal;
using Facebook.Unity;
using Facebook.MiniJSON;

namespace H.Common
{
    public class SocialController : MonoBehaviour, ISocialController
    {
        public UnityAction<bool> OnLogInFBCompleted
        {
            get { return onLogInFBCompleted; }
            set { onLogInFBCompleted = value; }
        }

        public UnityAction<string> OnFBNameFetched
        {
            get { return onFBNameFetched; }
            set { onFBNameFetched = value; }
        }

        public UnityAction<string> OnFBPictureFetched
        {
            get { return onFBImageFetched; }
            set { onFBImageFetched = value; }
        }

        /// <summary>
        /// Setting this replaces the framework auth module's sign-out handler itself, not a handler
        /// held by this component.
        /// </summary>
        public UnityAction OnSignOut
        {
            get { return HFramework.Auth.SignOutHandler; }
            set { HFramework.Auth.SignOutHandler = value; }
        }

        private const string TEEN = "teen";
        private const string YOUNG_ADULT = "young_adult";
        private const string ADULT = "adult";

        private UnityAction<string> onFBNameFetched;
        private UnityAction<string> onFBImageFetched;
        private UnityAction<bool> onLogInFBCompleted;

        public void LogInFacebook()
        {
            HFramework.Auth.SignInFacebook();
        }

        public void FetchProfilePicture()
        {
            // Asks for a square picture of 256 by 256; the reply is read by OnFBGetPicture.
            FB.API("/me?fields=picture.type(square).width(256).height(256)", HttpMethod.GET, OnFBGetPicture);
        }

        public void FetchProfileName()
        {
            FB.API("/me?fields=name", HttpMethod.GET, OnFBGetName);
        }

        public void FetchProfileAgeRange()
        {
            FB.API("me?fields=age_range", HttpMethod.GET, OnFBGetAgeRange);
        }

        public bool IsFBLoggedIn()
        {
            return HFramework.Auth.IsFBAuthenticated;
        }

        public void LogOutFacebook()
        {
            HFramework.Auth.SignOut();
        }

        /// <summary>
        /// The handler is subscribed when the app inits its common modules and never removed, so
        /// this component has to exist before sign-in completes.
        /// </summary>
        public void InitSocialController()
        {
            HFramework.Auth.SignInFBHandler += OnFbSignInCompleted;
        }

        private void OnFbSignInCompleted(bool firstTimeSignIn)
        {
            // All three fetches start before the ID type is saved and the login callback runs;
            // none of them waits for another.
            FetchProfileName();
            FetchProfilePicture();
            FetchProfileAgeRange();
            
            // Sign-in through Facebook sets the analytics ID type to the Facebook value.
            HInternal.Save.GetProfileStatisticsSave().IDType = AnalyticsConst.VALUE_FACEBOOK_ID;
            if (onLogInFBCompleted != null)
            {
                onLogInFBCompleted(firstTimeSignIn);
            }
        }

        private void OnFBGetPicture(IGraphResult result)
        {
            Dictionary<string, object> response = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            // The URL is nested as picture, then data, then url, so the dictionary is narrowed one
            // level at a time.
            response = response["picture"] as Dictionary<string, object>;
            response = response["data"] as Dictionary<string, object>;

            string imgUrl = response["url"].ToString();

            if (onFBImageFetched != null)
            {
                onFBImageFetched(imgUrl);
            }
        }

        private void OnFBGetName(IGraphResult result)
        {
            Dictionary<string, object> response = Json.Deserialize(result.RawResult) as Dictionary<string, object>;

            if (onFBNameFetched != null)
            {
                onFBNameFetched(response["name"].ToString());
            }
        }

        private void OnFBGetAgeRange(IGraphResult result)
        {
            Dictionary<string, object> response = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            Dictionary<string, object> ageData = response["age_range"] as Dictionary<string, object>;

            // Only the lower bound of the age range is used to choose the group.
            int minAge = int.Parse(ageData["min"].ToString());

            // Below 18 the group stays teen, from 18 to 20 it is young_adult, and from 21 up it is
            // adult. For example, a minimum of 18 gives young_adult and a minimum of 21 gives
            // adult, because the second check overrides the first.
            string ageGroup = TEEN;
            if (minAge >= 18)
            {
                ageGroup = YOUNG_ADULT;
            }

            if (minAge >= 21)
            {
                ageGroup = ADULT;
            }

            Dictionary<string, object> customData = new Dictionary<string, object>
            {
                { AnalyticsConst.PARAM_AGE_RANGE, ageGroup }
            };

            // The chosen group is sent as the age range parameter of the Facebook-connect
            // analytics event.
            HCommon.Analytics.LogCustomEvent(AnalyticsEventConst.FB_CONNECT_AGE_RANGE, AnalyticsConst.VALUE_MENU, AnalyticsConst.VALUE_OPTIONS, AnalyticsConst.VALUE_FACEBOOK, customData);
        }
    }
}
