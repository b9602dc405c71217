/*
 * A shell command that ignores its arguments and dispatches GAMEPLAY_COMPLETE through the global
 * Dispatcher.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using RogoDigital.Lipsync;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class PronunciationVictory : ShellCommand
	{
		override public void ShellExec(string[] args)
		{
			Dispatcher.Instance.Dispatch("GAMEPLAY_COMPLETE");
		}
	}
}
