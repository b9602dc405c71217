/*
 * Asks the player to pick one specific item from the inventory and repeats the request until the
 * right item is chosen. Execute sets the speaker and listener gender flags and calls _askForItem.
 * That method subscribes onSelect, voices the request and opens the inventory menu locked.
 * onSelect unsubscribes and scores the pick, then either shows a popup whose close callback asks
 * again, or finishes. Finish and Abort both call _cleanup; Finish leaves the inventory open when
 * the next action is another inventory request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Jug.Manager;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ScriptActionInventory : ScriptActionBase
	{
		public const string ActionKey = "inventory_choice";
		private int answerIndex = 0;
		/// <summary>
		/// Both gender flags default to true when the speaker or the request's target actor is
		/// missing.
		/// </summary>
		protected bool speakerMale = true;
		protected bool targetMale = true;
		
		public ScriptActionInventory(ActorVO actor, 
		                                  ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, ScriptActionParam p4, ScriptActionParam p5) 
			: base(actor, p1, p2, p3, p4, p5) 
		{
			// The actor voices the request and drives the face animation.
			targetActor = actor;
			requestContent = p1.ScriptContent;
			notRightContent = p2.ScriptContent;
			targetItem = p3.resource;
			quantity = p4.Integer;
		}		
		
		/// <summary>
		/// Gives the expected type by position for the first four parameters; any other index gives
		/// null.
		/// </summary>
		public static Type GetActionParamType(int index)
		{
			switch(index)
			{
			case 0:
				return typeof(ScriptContentVO);
			case 1:
				return typeof(ScriptContentVO);
			case 2:
				return typeof(ResourceVO);
			case 3:
				return typeof(int);
			}
			return null;
		}

		private List<ScriptContentVO> words {get; set;}
		private List<ScriptContentVO> distractors {get; set;}
		private ScriptContentVO requestContent {get; set;}
		private ScriptContentVO notRightContent {get; set;}
		protected ActorVO targetActor {get; set;}
		protected ResourceVO targetItem {get; set;}
		protected int quantity {get; set;}
		protected BaseMenuView thePopup {get; set;}
		
		protected override bool ValidateParams() 
		{
			// Only the actor and the target item are required by this check.
			return targetActor != null && targetItem != null;
		}
		
		protected override bool Execute() 
		{
			base.Execute();

         if (targetActor != null) {
            speakerMale = targetActor.isMale;
         }
         // The request's own target actor decides the listener gender used when rendering the
         // text.
         if (requestContent.targetActor != null) {
            targetMale = requestContent.targetActor.isMale;
         }
			
			_askForItem();
			return true;
		}
		
		private void _askForItem() 
		{
			// _askForItem subscribes again on each ask; since onSelect unsubscribes first, a retry
			// after a wrong pick leaves a single subscription.
			dispatcher.AddListener(ControllerEvent.INVENTORY_SELECTED, onSelect);
			
			string audioUrl = GetAudioUrl(requestContent, speakerMale, targetMale);
			string animUrl = GetFaceAnimUrl(requestContent, speakerMale, targetMale);
			
			LogPrompt(requestContent.id);

			dispatcher.Dispatch(ControllerEvent.SET_SUBTITLE_VOICE, 
			                    new SubtitleVO(){text = requestContent.textInstructed(speakerMale, targetMale), url = audioUrl, faceAnimActor = targetActor, faceAnimURL = animUrl});
			
			model.crossDispatcher.Dispatch(ManagerEvent.TOGGLE_INVENTORY_MENU, JugUIToggleInventoryCommand.OPEN_LOCK);
		}
		
		public void onSelect(IEvent evt)
		{
			bool doBreak = false;

			dispatcher.RemoveListener(ControllerEvent.INVENTORY_SELECTED, onSelect);
			
			// The event carries the chosen item id; any id other than targetItem.id counts as
			// wrong.
			if ((string)evt.data != targetItem.id)
			{
				doBreak = true; //we need an item
			}
			
			// Completion code 1 marks a correct pick and 2 a wrong one.
			LogComplete(doBreak ? 2 : 1, requestContent.id);
			
			scriptElement.DoAccuracyScore(!doBreak);
			
			if (doBreak)
			{
				_doIncorrectPopup();
			}
			else
			{
				// After an abort, a correct pick is scored but does not call Finish.
				if(!aborted)
				{
					Finish();
				}
			}
		}
		
		private void _doIncorrectPopup()
		{
			dispatcher.Dispatch(ControllerEvent.SET_SUBTITLE_VOICE, 
			                    new SubtitleVO(){text = notRightContent.textInstructed(speakerMale, targetMale)});
			
			ConfirmParameters parms = new ConfirmParameters();
			parms.message = notRightContent.textInstructed(speakerMale, targetMale); 
			parms.buttonLabel = stringIndirectionService.Get("ok_button");
			parms.alignLeft = true;
			
			GameObject go = popupFactoryService.createAndAddPopup("SubtitlePromptPopup", parms, false);
			
			BaseMenuView popup = go.GetComponent<BaseMenuView>();
			
			// Closing the popup calls IncorrectPopupComplete, which asks for the item again.
			popup.AddCloseCallback(IncorrectPopupComplete);
			
			thePopup = popup;
		}
		
		protected virtual void IncorrectPopupComplete()
		{
			_askForItem();
			
			// Cleared once the popup has closed, so _cleanup does not close it a second time.
			thePopup = null;
		}

      public override void Abort() {

         this._cleanup();
         // Abort always closes and unlocks the inventory menu.
         model.crossDispatcher.Dispatch(ManagerEvent.TOGGLE_INVENTORY_MENU, JugUIToggleInventoryCommand.CLOSE_UNLOCK);

         base.Abort();
   }

		protected override void Finish() {

         this._cleanup();

         ScriptActionBase act = getNextAction(1);

        // Only close the dialog if not the next action is also show and ask for an item
        if (act is ScriptActionInventory == false) {
            model.crossDispatcher.Dispatch(ManagerEvent.TOGGLE_INVENTORY_MENU, JugUIToggleInventoryCommand.CLOSE_UNLOCK);
        }

         base.Finish();
		}
      private void _cleanup() {
	
         if(thePopup!=null) {
            thePopup.Close();
         }
         
         dispatcher.Dispatch(ControllerEvent.SET_SUBTITLE_VOICE, null);
         dispatcher.RemoveListener(ControllerEvent.INVENTORY_SELECTED, onSelect);
      }
	}
}
