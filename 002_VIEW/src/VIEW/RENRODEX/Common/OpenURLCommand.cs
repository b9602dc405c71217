/*
 * Shell command that opens a URL in the system browser. The argument is used directly when it is
 * an absolute http or https URL; otherwise it is treated as a Globals key whose value is checked
 * the same way.
 */
using System;
using strange.extensions.command.impl;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common
{
	public class OpenURLCommand : ShellCommand
	{
		public OpenURLCommand()
		{
	
		}

		public override void ShellExec(string[] args)
		{
			MyArgs myArgs = ArgParse<MyArgs>(args);


			Uri uriResult;
			// Only absolute URLs with the http or https scheme pass; relative paths and other
			// schemes fail.
			bool result = Uri.TryCreate(myArgs.url, UriKind.Absolute, out uriResult) 
				&& (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);

			if(result)
			{
				Application.OpenURL(myArgs.url);
			}
			else
			{
				// The fallback reads the argument as a Globals variable name, so "open_url
				// sheet.config.some_link" opens the link stored there.
				result = Uri.TryCreate(Globals.Instance.Get<string>(myArgs.url), UriKind.Absolute, out uriResult) 
					&& (uriResult.Scheme == Uri.UriSchemeHttp || uriResult.Scheme == Uri.UriSchemeHttps);

				if(result)
				{
					Application.OpenURL(Globals.Instance.Get<string>(myArgs.url));
				}	
				else
				{
					Debug.LogError("Invalid URL: " + myArgs.url);
				}	
			}
		}
		
		public class MyArgs
		{
			[ShellArg(1)] public string url;
		}
	}
}
