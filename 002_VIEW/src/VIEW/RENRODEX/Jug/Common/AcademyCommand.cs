/*
 * Shell command that opens a web page with UTM query fields. These are a fixed source, the app
 * identifier, the platform from Globals and the campaign name from argument one.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    public class AcademyCommand : ShellCommand
    {
        public override void ShellExec(string[] args)
        {
            var myArgs = ShellCommand.ArgParse<MyArgs>(args);
            string url = "http://www.vendor.example/academy/";
            url += "?utm_source=" + WWW.EscapeURL("VIEW");
            url += "&utm_medium=" + WWW.EscapeURL(Application.identifier);
            url += "&utm_content=" + WWW.EscapeURL(Globals.Instance.Get<string>("env.platform"));
            // Each value is URL-escaped before it is appended.
            url += "&utm_campaign=" + WWW.EscapeURL(myArgs.campaignName);

            Application.OpenURL(url);
        }

        private class MyArgs
        {
            [ShellArg(1)] public string campaignName;
        }
    }
}
