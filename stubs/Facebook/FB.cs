// Stand-in for the Facebook SDK for Unity (Facebook.Unity): a plain version with no Facebook behind it.
// Init completes and nobody can log in unless a test gives the account to log in to
// (SetTestAccount), or the setting FACEBOOK_STANDIN_ACCOUNT (an environment variable) does, as
// {"user_id": "...", "token": "...", "friends": {"<id>": "<name>"}}: then a log-in opens a session
// with its token and the Graph request for the user's friends answers that account's friends. Every other request answers with a cancelled or
// error result of the type its caller expects, so the game's own failure paths run.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isGameShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        private static string s_AccountUserId;
        private static string s_AccountToken;
        private static List<Dictionary<string, object>> s_AccountFriends;

        /// <summary>
        /// A session exists only after a log-in to a test's account.
        /// </summary>
        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// A test's own call (or the setting's, at a log-in): the account a log-in reaches (its user id, access token and
        /// friends as id to name, all with the app installed). A null user id takes it away and
        /// ends any session.
        /// </summary>
        public static void SetTestAccount(string userId, string token, IDictionary<string, string> friends)
        {
            s_AccountUserId = userId;
            s_AccountToken = token;
            s_AccountFriends = new List<Dictionary<string, object>>();
            if (friends != null)
            {
                foreach (KeyValuePair<string, string> friend in friends)
                {
                    s_AccountFriends.Add(new Dictionary<string, object> { { "id", friend.Key }, { "name", friend.Value }, { "installed", true } });
                }
            }
            if (userId == null)
            {
                LogOut();
            }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        public static void ActivateApp()
        {
            Debug.Log("FB.ActivateApp");
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string setting = Environment.GetEnvironmentVariable("FACEBOOK_STANDIN_ACCOUNT");
            if (s_AccountUserId == null && !string.IsNullOrEmpty(setting))
            {
                Newtonsoft.Json.Linq.JObject account = Newtonsoft.Json.Linq.JObject.Parse(setting);
                Newtonsoft.Json.Linq.JToken friends = account["friends"];
                SetTestAccount((string)account["user_id"], (string)account["token"], friends == null ? null : friends.ToObject<Dictionary<string, string>>());
            }
            if (s_AccountUserId == null)
            {
                Answer(callback, FacebookResult.ForCancel());
                return;
            }
            AccessToken.CurrentAccessToken = new AccessToken { UserId = s_AccountUserId, TokenString = s_AccountToken };
            Answer(callback, FacebookResult.ForData(new Dictionary<string, object> { { "user_id", s_AccountUserId }, { "access_token", s_AccountToken } }));
        }

        /// <summary>
        /// Logged in, a GET of /me/friends answers the account's friends ({data: [{id, name,
        /// installed}]}); any other request fails.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            if (IsLoggedIn && method == HttpMethod.GET && query.StartsWith("/me/friends", StringComparison.Ordinal))
            {
                Answer(callback, FacebookResult.ForData(new Dictionary<string, object> { { "data", s_AccountFriends } }));
                return;
            }
            Answer(callback, FacebookResult.ForError((IsLoggedIn ? "Not available here: " : "Not logged in to Facebook: ") + method + " " + query));
        }

        public static void AppRequest(string message, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            Answer(callback, FacebookResult.ForCancel());
        }

        /// <summary>
        /// The app was not opened from a Facebook app link, so the link is empty.
        /// </summary>
        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            Answer(callback, FacebookResult.ForNoAppLink());
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("FB.LogPurchase: " + logPurchase + " " + currency + " " + Newtonsoft.Json.JsonConvert.SerializeObject(parameters));
        }

        internal static void Answer<T>(FacebookDelegate<T> callback, FacebookResult result) where T : IResult
        {
            if (callback != null)
            {
                callback((T)(IResult)result);
            }
        }

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                Answer(callback, FacebookResult.ForNoAppLink());
            }

            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                Answer(callback, FacebookResult.ForCancel());
            }
        }
    }

    public class AccessToken
    {
        /// <summary>
        /// Null: no one is logged in.
        /// </summary>
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string UserId { get; internal set; }

        public string TokenString { get; internal set; }
    }
}
