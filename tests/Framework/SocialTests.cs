/*
 * Checks Facebook sign-in against a profile JSON file written into the data folder. Signing in
 * reports whether it is the first time, passes the profile's name and picture URL to the callbacks
 * and sets the profile ID type to facebook. Signing out ends the session. Each sign-in also writes
 * an age-range event to the outbox, which Events reads back.
 */
using System.IO;
using System.Linq;
using H.Common;
using H.Internal;
using Xunit;

namespace Tests.Framework
{
    public class SocialTests
    {
        private static void WriteProfile(int minAge)
        {
            File.WriteAllText(Path.Combine(TestHost.DataDir, "facebook-profile.json"),
                "{\"id\":\"42\",\"name\":\"Ada\",\"picture\":{\"data\":{\"url\":\"https://pic/ada.png\"}},\"age_range\":{\"min\":" + minAge + "}}");
        }

        [Fact]
        public void FacebookSignInFetchesTheProfileAndSignOutEndsIt()
        {
            TestHost.Start();
            ISocialController social = HCommon.Social;
            bool? firstTime = null;
            string name = null, picture = null;
            bool signedOut = false;
            social.OnLogInFBCompleted = first => firstTime = first;
            social.OnFBNameFetched = n => name = n;
            social.OnFBPictureFetched = p => picture = p;
            social.OnSignOut = () => signedOut = true;

            WriteProfile(17);
            social.LogInFacebook();
            Assert.True(firstTime);
            Assert.Equal("Ada", name);
            Assert.Equal("https://pic/ada.png", picture);
            Assert.Equal("facebook", HInternal.Save.GetProfileStatisticsSave().IDType);
            Assert.True(social.IsFBLoggedIn());
            social.LogOutFacebook();
            Assert.True(signedOut);
            Assert.False(social.IsFBLoggedIn());

            // The second sign-in is no longer the first time. Minimum ages 17, 18 and 21 are
            // expected to map to teen, young_adult and adult, in event order.
            WriteProfile(18);
            social.LogInFacebook();
            Assert.False(firstTime);
            WriteProfile(21);
            social.LogInFacebook();
            social.LogOutFacebook();
            var ages = TestHost.Events("fb_connect_age_range");
            Assert.Equal(new[] { "teen", "young_adult", "adult" }, ages.Select(e => e["fb_age_range"].GetString()));
            Assert.Equal(new[] { "menu", "options", "facebook" }, new[] { ages[0]["st1"], ages[0]["st2"], ages[0]["st3"] }.Select(v => v.GetString()));
        }
    }
}
