/*
 * Stores the Vector2 from the event data as the model's face-camera position.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class SetFaceCamPositionCommand : EventCommand
	{
		[Inject] public IAdvModel model { get; set; }
		
		public override void Execute()
		{
			Vector2 facecamPosition = (Vector2)evt.data;
			
			model.faceCameraPosition = facecamPosition;
		}
	}
}
