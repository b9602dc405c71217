/*
 * Posts the user's rating and written feedback as a form to the environment's review-divert URL.
 * The rating and feedback are read from the Globals keys feedback.rating and feedback.review. The
 * form also carries the device ID, platform, app version and environment name.
 */
using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common {
    public class ReviewDivertCommand : ShellCommand
    {
        [Inject]
        public IVersionService version { get; set; }
        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService analytics { get; set; }

        public override void ShellExec(string[] args) {
            EnvModel env = EnvModel.instance;
            int rating = Globals.Instance.Get<int>("feedback.rating");
			string review = Globals.Instance.Get<string>("feedback.review");
            // No response callback is given, so the outcome of the request is not handled here.
            DownloadService.instance.Request(env.reviewDivertURL, GenerateReviewPost(rating, review, env.deviceID, env.platform, version.Version, env.name), OperationImportance.NOT_NECESSARY);
		}

        /// <summary>
        /// The form fields are client_id, rating, feedback, platform, version and env; the env
        /// parameter is the environment name, not the EnvModel.
        /// </summary>
        private WWWForm GenerateReviewPost(int rating, string feedback, string clientID, string platform, string version, string env) {
            WWWForm form = new WWWForm();
            form.AddField("client_id", clientID);
            form.AddField("rating", rating);
            form.AddField("feedback", feedback);
            form.AddField("platform", platform);
            form.AddField("version", version);
            form.AddField("env", env);
            return form;
        }
    }
}
