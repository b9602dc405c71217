/*
 * Passes the request on as a UNFREEZE_PLAYER event; the injected model is not read.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class UnfreezePlayerCommand : EventCommand
	{
		[Inject]
		public IAdvModel model { get; set; }

		override public void Execute()
		{
			dispatcher.Dispatch("UNFREEZE_PLAYER");
		}

	}
}
