/*
 * Console command that joins every argument after the command name into one expression. It runs
 * that expression through the injected expression engine, then logs the boolean result and any
 * string result.
 */
using UnityEngine;
using strange.extensions.command.impl;

using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class JugUIExpressionEngineCommand : ShellCommand
    {
		// Injects
        [Inject]
		public IManagerModel model					{ get; set; }

        [Inject]
        public IResourceModel resourceModel { get; set; }

        [Inject]
        public IExpressionEngine ee { get; set; }

        // Called when the command is executed
        public override void ShellExec(string[] args)
        {
            // args[0] is the command name, as the usage message below shows, so the expression
            // itself starts at args[1].
            if (args == null || args.Length == 0)
            {
                UnityEngine.Debug.LogError("Must provide args to " + GetType().ToString());
                return;
            }

            // Only the command name was given, so there is no expression to run.
            if(args.Length == 1)
            {
                UnityEngine.Debug.LogError("Incorrect number of args\n" +
                                "Usage: " + args[0] + " [expression]...");
                return;
            }

            // Starting at index 1 with count Length - 1 takes every argument after the name; for
            // example, {"ee", "a", "==", "b"} gives "a == b".
            string expression = string.Join(" ", args, 1, args.Length - 1);
            // Try to execute the expression
            ExpressionResult result = ee.parse(expression).execute(ExpressionOptions.ANY);
            UnityEngine.Debug.Log("Expression result: " + result.boolResult);
            if (!string.IsNullOrEmpty(result.stringResult))
            {
                UnityEngine.Debug.Log(result.stringResult);
            }
            else
            {
                UnityEngine.Debug.Log("No string result");
            }
        }
    }
}
