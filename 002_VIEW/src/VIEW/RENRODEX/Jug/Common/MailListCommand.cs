/*
 * Submits the player's email to a mailing list and reports progress through the global
 * "runtime.mailing_list.state". ShellExec logs the submission and sets "submitting". It builds a
 * form from the configured URL, the stored email and the list ID argument, then runs
 * SendToMailingList as a coroutine on UnityCallbacks.Instance. That coroutine leaves the state at
 * "success" or "error".
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    public class MailListCommand : ShellCommand
    {
        [Inject]
        public IDownloadService Download { get; set; }

        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService Analytics { get; set; }

        private class MyArgs
        {
            [ShellArgAttribute(1)]
            public string ListID;
        }

        public override void ShellExec(string[] args)
        {
            MyArgs myargs = ArgParse<MyArgs>(args);

            Analytics.LogEvent(JugAnalyticsConst.Category.MAP, JugAnalyticsConst.GameAction.MAILING_LIST, "email_submitted", 1);

            Globals.Instance.Set("runtime.mailing_list.state", "submitting");
            string url = Globals.Instance.Get<string>("sheet.config.mailing_list_url.value");
            string email = Globals.Instance.Get<string>("runtime.player.email");

            WWWForm form = new WWWForm();
            form.AddField("email", email);
            form.AddField("list", myargs.ListID);

            UnityCallbacks.Instance.StartCoroutine(SendToMailingList(url, form));
        }

        private IEnumerator SendToMailingList(string url, WWWForm form)
        {
            bool response = false;

            // The loop makes up to three attempts: the first is sent at once, and the second and
            // third wait 0.5 and 1.0 seconds (0.5 × i).
            for (int i = 0; i < 3; i++)
            {
                if (i != 0)
                {
                    yield return new WaitForSeconds(0.5f * i);
                }

                WWW www = new WWW(url, form);

                yield return www;

                if (!String.IsNullOrEmpty(www.error))
                {
                    // An error whose text contains 400 or 500 ends the loop without retrying; any
                    // other error falls through to the next attempt.
                    if (www.error.Contains("400") || www.error.Contains("500"))
                    {
                        Dictionary<string, string> json = null;
                        try
                        {
                            json = JsonConvert.DeserializeObject<Dictionary<string, string>>(www.text);
                        }
                        catch (JsonException)
                        {
                        }
                        // The server's JSON "error" field is preferred. If the body is not a
                        // string-to-string JSON object or lacks that key, the raw WWW error text
                        // is used.
                        string error = (json != null && json.ContainsKey("error")) ? json["error"] : www.error;

                        Globals.Instance.Set("runtime.mailing_list.error", error);
                        // The error text becomes part of the analytics label, e.g.
                        // "email_error_invalid" for an error of "invalid".
                        Analytics.LogEvent(JugAnalyticsConst.Category.MAP, JugAnalyticsConst.GameAction.MAILING_LIST, "email_error_" + error, 1);
                        Globals.Instance.Set("runtime.mailing_list.state", "error");

                        response = true;

                        break;
                    }

                    continue;
                }
                else
                {
                    Globals.Instance.Set("runtime.mailing_list.state", "success");
                    Analytics.LogEvent(JugAnalyticsConst.Category.MAP, JugAnalyticsConst.GameAction.MAILING_LIST, "email_successfully_added", 1);

                    response = true;

                    break;
                }
            }

            // This is reached only after three failures that were neither 400 nor 500. The state
            // becomes "error", but runtime.mailing_list.error is left untouched.
            if (!response)
            {
                Globals.Instance.Set("runtime.mailing_list.state", "error");
            }
        }
    }
}
