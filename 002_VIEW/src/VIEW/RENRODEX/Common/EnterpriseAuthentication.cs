/*
 * Signs a user in to the authentication server and then checks their subscription, keeping all
 * state in Globals under the key constants so UI and other classes can read it. LoadCreds either
 * asks for credentials or re-verifies a stored session. Verify and Submit both post to
 * env.auth_url through TryAuthenticateSession. A successful login calls Authorize, which posts to
 * env.authorize_url and sets runtime.externalSubscription. Both coroutines try up to three times
 * and run on UnityCallbacks, since this class is not a MonoBehaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Common
{
    public sealed class EnterpriseAuthentication
    {
        /// <summary>
        /// Built once at type initialization, so the constructor runs before any use and leaves
        /// state at INIT.
        /// </summary>
        private static EnterpriseAuthentication instance = new EnterpriseAuthentication();

        /// <summary>
        /// Blocks overlapping Authorize calls. It is cleared only at the end of
        /// TryAuthorizeSession.
        /// </summary>
        private bool authorizing;

        public const string STATE = "runtime.verification.state";
        public const string UI_STATE = "runtime.verification.ui";
        /// <summary>
        /// SESSION_TOKEN, USER_NAME and PARTNER are the keys that the constructor passes to
        /// PersistenceShim.Persist.
        /// </summary>
        public const string SESSION_TOKEN = "prefs.verification.session";
        public const string USER_NAME = "prefs.verification.username";
        public const string PARTNER = "prefs.verification.partner";
        public const string ERROR_MESSAGE = "runtime.verification.error";

        /// <summary>
        /// Overall login state. AUTHENTICATED is the value the static Authenticated property
        /// checks.
        /// </summary>
        public enum State
        {
            INIT,
            INPUT_CREDS,
            REJECTED,
            CONNECTION_FAILURE,
            SUBSCRIPTION,
            AUTHENTICATED
        }

        /// <summary>
        /// Which screen to show. PROCESSING is set at the start of every request attempt.
        /// </summary>
        public enum UIState
        {
            PROCESSING,
            INPUT_CREDS,
            REJECTED,
            CONNECTION_FAILURE,
            SUBSCRIPTION
        }

        /// <summary>
        /// Shape of the JSON reply from both servers. Fields missing from a reply keep their
        /// empty-string defaults.
        /// </summary>
        class Result
        {
            public string status = string.Empty;
            public string session = string.Empty;
            public string message = string.Empty;
            public string partner = string.Empty;
        }

        private EnterpriseAuthentication()
        {
            // The session key goes to PersistenceShim only when env.dont_save_session is false.
            // Partner and user name are always passed.
            if (!Globals.Instance.Get<bool>("env.dont_save_session"))
            {
                PersistenceShim.Instance.Persist(SESSION_TOKEN, null, false);
            }
            PersistenceShim.Instance.Persist(PARTNER, null, false);
            PersistenceShim.Instance.Persist(USER_NAME, null, false);
            
            state = State.INIT;
        }

        public static EnterpriseAuthentication Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// These properties read and write Globals directly, so their values are shared with any
        /// other code using the same keys.
        /// </summary>
        private UIState ui
        {
            get { return Globals.Instance.Get<UIState>(UI_STATE); }
            set { Globals.Instance.Set(UI_STATE, value); }
        }

        private State state
        {
            get { return Globals.Instance.Get<State>(STATE); }
            set { Globals.Instance.Set(STATE, value); }
        }

        private string session
        {
            get { return Globals.Instance.Get<string>(SESSION_TOKEN); }
            set { Globals.Instance.Set(SESSION_TOKEN, value); }
        }

        private string partner
        {
            get { return Globals.Instance.Get<string>(PARTNER); }
            set { Globals.Instance.Set(PARTNER, value); }
        }

        private string storedUsername
        {
            get { return Globals.Instance.Get<string>(USER_NAME); }
            set { Globals.Instance.Set(USER_NAME, value); }

        }

        private string errorMessage
        {
            get { return Globals.Instance.Get<string>(ERROR_MESSAGE); }
            set { Globals.Instance.Set(ERROR_MESSAGE, value); }
        }

        public void LoadCreds()
        {
            // With no stored session, or when sessions are not to be reused, the user is asked for
            // credentials without contacting the server.
            if (string.IsNullOrEmpty(session) || Globals.Instance.Get<bool>("env.dont_save_session"))
            {
                state = State.INPUT_CREDS;
                ui = UIState.INPUT_CREDS;
                return;
            }

            ui = UIState.PROCESSING;
            Verify();            
        }

        public static bool Authenticated
        {
            get { return Globals.Instance.Get<State>(STATE) == State.AUTHENTICATED; }
        }

        public static bool Authorized
        {
            get { return Globals.Instance.Get<bool>("runtime.externalSubscription"); }
        }

        public void Verify()
        {
            // Re-checks the stored session token. The reply is handled with verifying set, so any
            // non-success reply sends the user back to credential input.
            WWWForm form = new WWWForm();
            form.AddField("partner", Globals.Instance.Get<string>("env.partner_id"));
            form.AddField("session", session);
            form.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
            string url = Globals.Instance.Get<string>("env.auth_url");
            UnityCallbacks.Instance.StartCoroutine(TryAuthenticateSession(url, form, true));
        }

        public void Submit(string username, string password)
        {
            WWWForm form = new WWWForm();
            form.AddField("partner", Globals.Instance.Get<string>("env.partner_id"));
            form.AddField("username", username);
            form.AddField("password", password);
            form.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
            string url = Globals.Instance.Get<string>("env.auth_url");
            UnityCallbacks.Instance.StartCoroutine(TryAuthenticateSession(url, form, false));
            
            // Stored as soon as the request starts, whatever the reply. EnterpriseSubscribe reads
            // this key to build the purchase URL.
            storedUsername = username;
        }

        public void Authorize()
        {
            // A call made while authorization is in progress is ignored, not queued.
            if (authorizing)
            {
                return;
            }

            WWWForm form = new WWWForm();
            form.AddField("partner", Globals.Instance.Get<string>("env.partner_id"));
            form.AddField("session", session);
            form.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
            string url = Globals.Instance.Get<string>("env.authorize_url");
            UnityCallbacks.Instance.StartCoroutine(TryAuthorizeSession(url, form, true));
            authorizing = true;
        }

        private IEnumerator TryAuthenticateSession(string url, WWWForm form, bool verifying)
        {
            bool response = false;
            // Up to three attempts, waiting 0.5 s before the second and 1.0 s before the third.
            // The loop stops as soon as a reply parses.
            for (int i=0; i<3 && !response; i++)
            {
                ui = UIState.PROCESSING;

                if (i > 0)
                {
                    yield return new WaitForSeconds(0.5f * i);
                }

                WWW www = new WWW(url, form);
                yield return www;

                try
                {
                    Result result = JsonConvert.DeserializeObject<Result>(www.text);

                    // This check comes first. For a stored-session check, any non-success reply
                    // clears the session and returns to credential input whatever the status, so
                    // the later branches only apply to Submit or to a success.
                    if (verifying && result.status != "success")
                    {
                        session = string.Empty;
                        state = State.INPUT_CREDS;
                        ui = UIState.INPUT_CREDS;
                    }
                    else if (result.status == "success")
                    {
                        // ui is left at PROCESSING because Authorize starts the subscription check
                        // next.
                        session = result.session;
                        partner = result.partner;
                        state = State.AUTHENTICATED;
                        Authorize();
                    }
                    else if (result.status == "invalid")
                    {
                        session = string.Empty;
                        state = State.INPUT_CREDS;
                        ui = UIState.INPUT_CREDS;
                    }
                    else if (result.status == "error")
                    {
                        // Only the InvalidCredentials message counts as a rejection. Any other
                        // server error is shown as a connection failure with its message.
                        if (result.message == "InvalidCredentials")
                        {
                            session = string.Empty;
                            state = State.REJECTED;
                            ui = UIState.REJECTED;
                        }
                        else
                        {
                            state = State.CONNECTION_FAILURE;
                            ui = UIState.CONNECTION_FAILURE;
                            errorMessage = result.message;
                            UnityEngine.Debug.LogWarning("AUTH SERVER ERROR: " + result.message);
                        }
                    }
                    else if (result.status == "expired")
                    {
                        // An expired subscription keeps the session, and the state changes to
                        // SUBSCRIPTION.
                        state = State.SUBSCRIPTION;
                        ui = UIState.SUBSCRIPTION;
                        UnityEngine.Debug.LogWarning("AUTH SERVER ERROR: " + result.message);
                    }
                    else
                    {
                        session = string.Empty;
                        state = State.REJECTED;
                        ui = UIState.REJECTED;
                    }

                    string status = result.status;
                    // A parsed reply of any status ends the retry loop. Only exceptions, such as a
                    // body that is not valid JSON, lead to another attempt.
                    response = true;
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError(e.Message);
                    // The WWW error, if any, becomes the message kept for a connection failure.
                    if (www != null && www.error != null)
                    {
                        errorMessage = www.error;
                        UnityEngine.Debug.LogWarning("AUTH SERVER ERROR: " + www.error);
                    }
                    else
                    {
                        errorMessage = "Unknown Error";
                    }
                }
            }

            // Three failed parses end in CONNECTION_FAILURE, and the session is kept.
            if (!response)
            {
                state = State.CONNECTION_FAILURE;
                ui = UIState.CONNECTION_FAILURE;
            }
        }

        private IEnumerator TryAuthorizeSession(string url, WWWForm form, bool verifying)
        {
            bool response = false;
            for (int i=0; i<3 && !response; i++)
            {
                ui = UIState.PROCESSING;

                if (i > 0)
                {
                    yield return new WaitForSeconds(0.5f * i);
                }

                WWW www = new WWW(url, form);
                yield return www;

                try
                {
                    Result result = JsonConvert.DeserializeObject<Result>(www.text);
                    string status = result.status;
                    // Authorize always passes verifying as true, so every non-success reply lands
                    // in this branch.
                    if (verifying && result.status != "success")
                    {
                        // UserNotAuthorized leaves the user signed in with the subscription flag
                        // false. Any other failure signs the user out.
                        if (result.message == "UserNotAuthorized")
                        {
                            //The account may not be authorized yet on the server, so the session is kept.
                        }
                        else
                        {
                            state = State.INPUT_CREDS;
                            ui = UIState.INPUT_CREDS;
                            session = string.Empty;
                        }
                        
                        // This key is what Authorized returns and what EnterpriseSubscribe listens
                        // on.
                        Globals.Instance.Set("runtime.externalSubscription", false);
                    }
                    else if (result.status == "success")
                    {
                        Globals.Instance.Set("runtime.externalSubscription", true);
                    }

                    response = true;
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                    if (www != null && www.error != null)
                    {
                        errorMessage = www.error;
                        Debug.LogWarning("AUTH SERVER ERROR: " + www.error);
                    }
                    else
                    {
                        errorMessage = "Unknown Error";
                    }
                }
            }

            // Unlike authentication, running out of attempts here signs the user out.
            if (!response)
            {
                state = State.INPUT_CREDS;
                ui = UIState.INPUT_CREDS;
                session = string.Empty;
                Globals.Instance.Set("runtime.externalSubscription", false);
            }

            // authorizing is cleared and the purchase subscription reset after every outcome,
            // including failure.
            authorizing = false;
            InAppPurchase.main.ResetSubscription();
        }
    }
}
