/*
 * Toggles the global touch-tag state between "w" and "nw" and ignores its arguments. Any value
 * other than "w", including null or empty, becomes "w".
 */
using System;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Adv
{
	/// <summary>
	/// Translate the Touchtag States x
	/// </summary>
	public class TouchTagTranslate : ShellCommand
	{

		public override void ShellExec(string[] args)
		{
			var x = Globals.Instance.Get<String>("runtime.touchtag.state");
			switch (x)
			{
				case "w":
					Globals.Instance.Set("runtime.touchtag.state", "nw");
					break;
				default:
					Globals.Instance.Set("runtime.touchtag.state", "w");
					break;
			}
		}

	}
}
