/*
 * Joins the event's string arguments after the first with spaces and passes the result to
 * JavaScript eval through Application.ExternalCall.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class RunJSCommand : strange.extensions.command.impl.EventCommand
    {
        public override void Execute()
        {
            string[] args = evt.data as string[];
            // args[0] is the command name and is dropped. For example, {"cmd","a","b"} gives the
            // code "a b".
            string[] nuArgs = new string[args.Length - 1];
            System.Array.Copy(args, 1, nuArgs, 0, nuArgs.Length);
            string code = string.Join(" ", nuArgs);
            Debug.Log("Running JS:" + code);
            Application.ExternalCall("eval", code);
        }
    }
}
