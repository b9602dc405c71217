/*
 * Opens the URL stored in the global "env.register_url" with Application.OpenURL; shell arguments
 * are ignored.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    public class RegisterCommand : ShellCommand
    {
        public override void ShellExec(string[] args)
        {
            string url = Globals.Instance.Get<string>("env.register_url");
            Application.OpenURL(url);
        }
    }
}
