/*
 * Shell command that logs every Globals entry returned by a prefix match on the given path, one
 * per line.
 */
using System.Collections.Generic;
using System.Text;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Networking;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common
{
	public class DirCommand : ShellCommand
	{
		[Inject]
		public EnvModel envModel{ get; set;}
		
		// dir [path]
		// usage: dump all the variable names
		public override void ShellExec(string[] args)
		{
			MyArgs myArgs = ArgParse<MyArgs>(args);

			List<object> matches = GlobalsLookupX.StartsWith(Globals.Instance, myArgs.path);
			
			StringBuilder stringBuilder = new StringBuilder();
			// The newline goes before every item except the first, so there is no trailing
			// separator. With no matches, an empty line is logged.
			foreach (object s in matches)
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append("\n");
				}
				stringBuilder.Append(s.ToString());
			}	
			Debug.Log(stringBuilder.ToString());
		}
		
		public class MyArgs
		{
			[ShellArg(1)] public string path;
		}
	}
}
