/*
 * Opens the URL stored in the global "env.recovery_url" with Application.OpenURL; shell arguments
 * are ignored.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    public class RecoveryCommand : ShellCommand
    {
        public override void ShellExec(string[] args)
        {
            string url = Globals.Instance.Get<string>("env.recovery_url");
            Application.OpenURL(url);
        }

	}
}
