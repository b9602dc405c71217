/*
 * Opens the URL stored in the global "sheet.config.privacy_policy_link.value" with
 * Application.OpenURL.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
	public class PrivacyPolicyCommand : ShellCommand
	{
		public override void ShellExec(string[] args)
		{
			string url = Globals.Instance.Get<string>("sheet.config.privacy_policy_link.value");
			Application.OpenURL(url);
		}
	}
}
