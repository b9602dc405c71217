/*
 * Waits for the player to trigger one specific item in the scene. Execute subscribes
 * onItemTriggered to SCRIPT_ITEM_TRIGGERED, stores the item as the active goal's current trigger
 * and dispatches a focus change with default parameters. onItemTriggered ignores the ids of other
 * items. For the matching item, it may destroy the item's game object, then clears the goal
 * trigger and calls CleanUp. CleanUp unsubscribes and finishes unless the action was aborted.
 */
using System;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;

using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ScriptActionItemPickupTrigger : ScriptActionBase
	{
		public const string ActionKey = "item_pickup_trigger";
		
		public ScriptActionItemPickupTrigger(ActorVO actor, 
			ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, ScriptActionParam p4, ScriptActionParam p5)
			: base(actor, p1, p2, p3, p4, p5) 
		{
			// Parameters by position: the item to wait for, an add-to-inventory flag and a
			// remove-on-pickup flag.
			item = p1.ScriptItem;
			addToInventory = p2.Boolean;
			removeOnPickup = p3.Boolean;
		}		
		
		public static Type GetActionParamType(int index)
		{
			switch(index)
			{
			case 0:
				return typeof(ScriptItemVO);
			case 1:
				return typeof(bool);
			case 2:
				return typeof(bool);
			}
			return null;
		}
		
		// parameters
		private ScriptItemVO item { get; set; } 
		private bool addToInventory { get; set; } 
		private bool removeOnPickup { get; set; } 
		
		protected override bool ValidateParams()
		{
			return (item != null);
		}
		
		protected override bool Execute()
		{
			// ValidateParams already requires an item. If it is still missing here, this branch
			// logs, cleans up and returns false instead of waiting.
			if(item == null)
			{
				Debug.LogError("ScriptActionItemPickupTrigger: Error: could not identify item to wait for");
				CleanUp();
				return false;
			}
			
			// Make sure we listen for triggers
			RegisterListeners();
			
			// Set the goal state, to catch an item trigger from the Scene View
			SetGoalWaitingState(item);
			
			// Tell the Focus Controller to make 3D side quest mode 
			dispatcher.Dispatch(ControllerEvent.CHANGE_FOCUS, new FocusParams());
			
			return true;
		}
		
		public override void Abort()
		{
			onItemTriggered(null);
		}
		
		// State Management
		
		private void SetGoalWaitingState(ScriptItemVO item = null)
		{
			// Called with no argument, it clears the goal trigger to null.
			model.activeGoal.currentItemTrigger = item;
		}
		
		
		// Listeners

		private void onItemTriggered(IEvent evt)
		{
			string triggerItemID = null;

			// When aborted, the id comes from the stored goal trigger instead of the event data.
			if(aborted)
			{
				triggerItemID = model.activeGoal.currentItemTrigger.id;
			}
			else
			{
				triggerItemID = evt.data as string;
			}
			
			if(!string.IsNullOrEmpty(triggerItemID))
			{
				// only do something if it's the item we're looking for
				if(triggerItemID != model.activeGoal.currentItemTrigger.id)
				{
					// Other items are ignored and the listener stays subscribed.
					return;
				}
				
				if(removeOnPickup)
				{
					// Destroys the item's scene object and drops the reference to it.
					UnityEngine.Object.Destroy(item.gameObject);
					item.gameObject = null;
				}
				
				SetGoalWaitingState();
				
				CleanUp();
			}
			else
			{
				// A null or empty id also ends the action, after an error is logged.
				Debug.LogError("ScriptActionItemPickupTrigger: Error: Item was triggered, but ID was null or empty.");
				CleanUp();
				return;
			}
		}
		
		private void RegisterListeners()
		{
			// The HasListener guard stops a second Execute from subscribing the handler twice.
			if(!dispatcher.HasListener(ManagerEvent.SCRIPT_ITEM_TRIGGERED, onItemTriggered))
			{
				dispatcher.AddListener(ManagerEvent.SCRIPT_ITEM_TRIGGERED, onItemTriggered);
			}
		}
		
		private void RemoveListeners()
		{
			if(dispatcher.HasListener(ManagerEvent.SCRIPT_ITEM_TRIGGERED, onItemTriggered))
			{	
				dispatcher.RemoveListener(ManagerEvent.SCRIPT_ITEM_TRIGGERED, onItemTriggered);
			}
		}
		

		
		// clean up when finished, or if error
		private void CleanUp()
		{
			RemoveListeners();
			
			if(!aborted)
			{
				Finish();
			}
		}
	}
}
