using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Opens the terms of use page named in the sheet's config, as PrivacyPolicyCommand does
    /// for the privacy policy.
    /// </summary>
    public class TermsOfUseCommand : ShellCommand
    {
        public override void ShellExec(string[] args)
        {
            string url = Globals.Instance.Get<string>("sheet.config.terms_of_use_link.value");
            Application.OpenURL(url);
        }
    }
}
