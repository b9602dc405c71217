/*
 * Gates a pending purchase intent on the subscription flag runtime.externalSubscription, which
 * EnterpriseAuthentication's authorization writes. It then either runs the stored
 * runtime.purchasing.intent or shows the sign-in or subscribe popup. CheckSubscription registers
 * OnAuthorized as a listener on that flag, and Finish and Abort remove it. ExternalPurchase opens
 * the web subscribe page and re-authorizes when the app resumes, so the answer comes back through
 * the same listener.
 */
using System.Collections.Generic;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Common
{
    public sealed class EnterpriseSubscribe
    {
        private static EnterpriseSubscribe instance = new EnterpriseSubscribe();

        public const string STATE = "runtime.authorization.state";
        public const string PROCESSING = "runtime.authorization.processing";

        public enum State
        {
            INIT,
            AUTHORIZE,
            SIGN_IN,
            SUBSCRIBE,
            AUTHORIZED
        }

        class Result
        {
            public string status = string.Empty;
            public string session = string.Empty;
            public string message = string.Empty;
            public string partner = string.Empty;
        }

        private EnterpriseSubscribe(){}

        public static EnterpriseSubscribe Instance
        {
            get { return instance; }
        }

        private State state
        {
            get { return Globals.Instance.Get<State>(STATE); }
            set { Globals.Instance.Set(STATE, value); }
        }

        private bool showProcessing
        {
            get { return Globals.Instance.Get<bool>(PROCESSING); }
            set { Globals.Instance.Set(PROCESSING, value); }
        }

        public void CheckSubscription()
        {
            // Registered before the checks so an Authorize reply reaches OnAuthorized. Finish
            // removes it again straight away when the user is already authorized.
            Globals.Instance.AddListener<bool>("runtime.externalSubscription", OnAuthorized);

            if (EnterpriseAuthentication.Authorized)
            {
                Finish();
                return;
            }

            if (EnterpriseAuthentication.Authenticated)
            {
                showProcessing = true;
                EnterpriseAuthentication.Instance.Authorize();
            }
            else
            {
                // Without a login, the authentication popup is queued, and OnAuthorized handles
                // the authorization that follows a successful login.
                new Shell().Queue("show_popup Authentication");
            }
        }

        private void OnAuthorized(bool authorized)
        {
            showProcessing = false;
            // The first false result for a signed-in user opens the subscribe popup. A false
            // result once state is SUBSCRIBE aborts, for example when the re-authorization after
            // ExternalPurchase still reports no subscription.
            if (authorized)
            {
                Finish();
            }
            else if (state == State.SUBSCRIBE)
            {
                Abort();
            }
            else if (EnterpriseAuthentication.Authenticated)
            {
                state = State.SUBSCRIBE;
                new Shell().Queue("show_popup Subscribe_Enterprise_Lisa");
            }
            else
            {
                new Shell().Queue("show_popup Authentication");
                showProcessing = true;
            }
        }

        public void ExternalPurchase()
        {
            string url = Globals.Instance.Get<string>("env.subscribe_url");
            UnityCallbacks.Instance.OnApplicationResume += OnResume;

            showProcessing = true;
            // Username and language are URL-escaped into the query string.
            string fullUrl = url
                +"?user="+UnityEngine.WWW.EscapeURL(Globals.Instance.Get<string>("prefs.verification.username"))
                +"&lang="+UnityEngine.WWW.EscapeURL(Globals.Instance.Get<string>("prefs.nativeLanguage"));

            UnityEngine.Application.OpenURL(fullUrl);
        }

        private void OnResume()
        {
            // Unsubscribes itself, so only the first resume after opening the page triggers a
            // check.
            UnityCallbacks.Instance.OnApplicationResume -= OnResume;
            EnterpriseAuthentication.Instance.Authorize();
        }

        private void Finish()
        {
            showProcessing = false;
            Globals.Instance.RemoveListener<bool>("runtime.externalSubscription", OnAuthorized);
            state = State.AUTHORIZED;
            string intent = Globals.Instance.Get<string>("runtime.purchasing.intent");

            // A pending intent is run once through ShellExecuter and then cleared.
            if (!string.IsNullOrEmpty(intent))
            {
                ShellExecuter.Instance.Execute(intent, null);
                Globals.Instance.Set("runtime.purchasing.intent", string.Empty);
            }
        }

        private void Abort()
        {
            showProcessing = false;
            Globals.Instance.RemoveListener<bool>("runtime.externalSubscription", OnAuthorized);
            state = State.INIT;
            Globals.Instance.Set("runtime.purchasing.intent", string.Empty);
        }
    }
}
