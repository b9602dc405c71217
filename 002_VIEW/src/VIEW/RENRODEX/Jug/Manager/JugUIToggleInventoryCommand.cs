using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Manager {
	public class JugUIToggleInventoryCommand : EventCommand {

		/// <summary>
		/// OPEN_LOCK and CLOSE_UNLOCK set the lock flag and then act as OPEN and CLOSE.
		/// </summary>
		public static int CLOSE		= 0;
		public static int OPEN 		= 1;
		public static int OPEN_LOCK = 3;
		public static int CLOSE_UNLOCK  = 2;

		// Injects
		[Inject]
		public IManagerModel model					{ get; set; }

		// Called when the command is executed.
		public override void Execute() 
		{
			// Get the value we want to set.
			int _showValue = (int)evt.data;

			if(_showValue == OPEN_LOCK)
			{
				model.lockInventoryPanel = true;
				_showValue = OPEN;
			}
			if(_showValue == CLOSE_UNLOCK)
			{
				model.lockInventoryPanel = false;
				_showValue = CLOSE;
			}

			// Any value other than OPEN, for example 5, is treated as close.
			bool _show = _showValue == OPEN;
			// If the value we want to set is the same as the current value.
			if(model.showInventoryPanel == _show)
			{
				return;
			}

			// The model's setter ignores this while the lock is on and the panel is open.
			model.showInventoryPanel = _show;

			// The model setter also dispatches this event, so it fires twice when the value
			// changes.
			dispatcher.Dispatch("MODEL_INV_PANEL_VISIBILITY_CHANGED");
		}
	}
}
