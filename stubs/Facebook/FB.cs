// Stand-in for the Facebook SDK for Unity (Facebook.Unity): a plain version with no Facebook behind it.
// Init completes and nobody is ever logged in; every request answers with a cancelled or error
// result of the type its caller expects, so the game's own failure paths run.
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

        /// <summary>
        /// There is no Facebook to log in to, so no session ever exists.
        /// </summary>
        public static bool IsLoggedIn
        {
            get { return false; }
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
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Answer(callback, FacebookResult.ForCancel());
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Answer(callback, FacebookResult.ForError("Not logged in to Facebook: " + method + " " + query));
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
        public static AccessToken CurrentAccessToken { get; private set; }

        public string UserId { get; private set; }

        public string TokenString { get; private set; }
    }
}
