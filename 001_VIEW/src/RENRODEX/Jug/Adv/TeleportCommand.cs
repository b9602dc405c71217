/*
 * Teleports one or more actors behind a screen fade. Execute retains the command, listens for
 * TELEPORT_FADE_OUT_COMPLETE and dispatches TELEPORT_FADE_OUT. When the fade-out ends, the handler
 * starts the fade-in, warps every actor through its ActorMovement and releases the command.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class TeleportParams
	{
		public GameObject gameObject;
		public Vector3 position;
		public Quaternion direction;

		public TeleportParams()
		{
		}
	}

	public class TeleportCommand : EventCommand
	{
		[Inject]
		public IAdvModel model { get; set; }

		/// <summary>
		/// The list starts empty, so an unrecognised payload still fades out and in but moves
		/// nobody.
		/// </summary>
		IEnumerable<TeleportParams> teleportList = new List<TeleportParams>();

		override public void Execute()
		{
			Retain();

			// The listener is added, and the list set, before the fade-out dispatch in case the
			// fade completes synchronously.
			dispatcher.AddListener("TELEPORT_FADE_OUT_COMPLETE", OnFadeOutComplete);
			if (evt.data is IEnumerable<TeleportParams>)
			{
				teleportList = evt.data as IEnumerable<TeleportParams>;
			}
			else if (evt.data is TeleportParams)
			{
				teleportList = new List<TeleportParams>
				{
					evt.data as TeleportParams
				};
			}
			else
			{
				Debug.LogError("Teleport can be called with either a TeleportParams arg, of an IEnumerable<TeleportParams> arg");
			}
			dispatcher.Dispatch("TELEPORT_FADE_OUT");
		}

		private void OnFadeOutComplete()
		{
			dispatcher.RemoveListener("TELEPORT_FADE_OUT_COMPLETE", OnFadeOutComplete);

			// The fade-in is dispatched before the warps run, within the same call.
			dispatcher.Dispatch("TELEPORT_FADE_IN");

			DoTeleport();

			Release();
		}

		private void DoTeleport()
		{
			foreach (TeleportParams param in teleportList)
			{
				// Each listed gameObject must carry an ActorMovement component. Warp places it at
				// the given position and rotation.
				ActorMovement actorMovement = param.gameObject.GetComponent<ActorMovement>();
				actorMovement.Warp(param.position, param.direction);
			}
		}
	}
}
