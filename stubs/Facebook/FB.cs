// Stand-in for the Facebook SDK for Unity (Facebook.Unity.FB): sign-in is a plain stand-in that succeeds
// when the local profile file exists (FACEBOOK_PROFILE_FILE, default <DataDir>/facebook-profile.json), and
// the Graph API answers "me?fields=a,b" from that file with only the asked fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(Action onInitComplete)
        {
            // Init finishes at once and calls back synchronously; the Facebook SDK initializes
            // asynchronously.
            IsInitialized = true;
            Debug.Log("[Facebook] Init");
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>Signs in as the profile file's user ("id"); without the file the login is cancelled.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            FacebookResult result = new FacebookResult();
            JsonObject profile = ReadProfile(result, true);
            if (profile != null)
            {
                AccessToken.CurrentAccessToken = new AccessToken(profile["id"] == null ? "0" : profile["id"].ToString());
                result.AccessToken = AccessToken.CurrentAccessToken;
                // The permissions are only echoed into RawResult; none are requested or checked,
                // and no login dialog is shown.
                result.RawResult = new JsonObject { ["user_id"] = result.AccessToken.UserId, ["granted_permissions"] = string.Join(",", permissions ?? Enumerable.Empty<string>()) }.ToJsonString();
            }
            Debug.Log("[Facebook] LogInWithReadPermissions: " + (result.Error ?? (result.Cancelled ? "cancelled" : "signed in as " + result.AccessToken.UserId)));
            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("[Facebook] LogOut");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            FacebookResult result = new FacebookResult();
            JsonObject profile = ReadProfile(result, false);
            if (profile != null)
            {
                JsonObject answer = new JsonObject();
                // The path before '?', the HTTP method and formData are ignored, so every query is
                // answered from the profile file rather than sent to the Graph API.
                string fields = query.Split('?', '&').FirstOrDefault(p => p.StartsWith("fields=")) ?? "fields=";
                foreach (string field in fields.Substring(7).Split(',').Select(f => f.Split('.', '{', '(')[0]).Prepend("id"))
                {
                    if (profile[field] != null && !answer.ContainsKey(field))
                    {
                        answer[field] = profile[field].DeepClone();
                    }
                }
                result.RawResult = answer.ToJsonString();
            }
            Debug.Log("[Facebook] API " + query + ": " + result.RawResult);
            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>The profile object, else null with the result set to cancelled (login, no file) or an error.</summary>
        private static JsonObject ReadProfile(FacebookResult result, bool missingCancels)
        {
            string path = Stubs.Settings.PathSetting("FACEBOOK_PROFILE_FILE", "facebook-profile.json");
            try
            {
                if (File.Exists(path) || !missingCancels)
                {
                    return (JsonObject)JsonNode.Parse(File.ReadAllText(path));
                }
                result.Cancelled = true;
                result.RawResult = "{\"cancelled\":true}";
            }
            catch (Exception e)
            {
                result.Error = "Facebook profile " + path + ": " + e.Message;
                result.RawResult = new JsonObject { ["error"] = new JsonObject { ["message"] = result.Error } }.ToJsonString();
            }
            return null;
        }
    }
}
