/*
 * Event command that destroys the model's background texture, if any, and clears the reference.
 */
using System;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
	public class UnloadBackgroundImageCommand : EventCommand
	{
		[Inject]
		public IBackgroundSceneModel model { get; set; }
		
		public override void Execute ()
		{
			if (model.backgroundImage != null) {
				UnityEngine.Object.Destroy (model.backgroundImage);
				model.backgroundImage = null;
			}
		}
	}
}
