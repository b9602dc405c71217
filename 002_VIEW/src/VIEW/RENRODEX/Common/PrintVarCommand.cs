using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.Networking;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common
{
	// printvar <variable name>
	// usage: dumps the variable's value into the log
	public class PrintVarCommand : ShellCommand
	{
		[Inject]
		public EnvModel envModel{ get; set;}
		
		/// <summary>
		/// Reads the variable as a string and logs it; an unset name logs whatever Get returns for
		/// a missing key.
		/// </summary>
		public override void ShellExec(string[] args)
		{
			MyArgs myArgs = ArgParse<MyArgs>(args);

			string result = Globals.Instance.Get<string>(myArgs.variable);
			Debug.Log(result);
		}
		
		public class MyArgs
		{
			[ShellArg(1)] public string variable;
		}
	}
}
