using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Adv
{
	/// <summary>
	/// Runs the current script element of the active goal; does nothing when no goal is active.
	/// </summary>
	public class RunScriptElementCommand : EventCommand
	{
		[Inject] public IAdvModel model { get; set; }
		
		public override void Execute()
		{
			if( model.activeGoal == null )
			{
				return;
			}
			
			GoalVO activeGoal = model.activeGoal;

			// Run the active script element
			var currentScriptElement = activeGoal.scriptElements[ activeGoal.currentScriptElementIndex ];
			model.activeScriptElement = currentScriptElement;
			
			// Set active actor (optional).
			if( currentScriptElement.actor != null )
			{
				model.activeActor = currentScriptElement.actor;
			}
			else
			{
				// Without an actor on the element, the player actor becomes active.
				model.activeActor = model.getActorByID( model.playerActorId );
			}

			if( !currentScriptElement.isValid )
			{
				// Invalid elements are completed right away and never run.
				dispatcher.Dispatch( "MODEL_SCRIPT_ELEMENT_COMPLETE", true );
				return;
			}
			
			ScriptActionBase action = currentScriptElement.action;
			action.DoExecute( model, dispatcher, false );
			
			// If the model deems we should skip this goal, fast-forward to the next one.
			if( model.activeGoal != null && model.activeGoal.skipGoal )
			{
				dispatcher.Dispatch( "COMMAND_SKIP_CURRENT_SCRIPT_ELEMENT" );
			}
		}
	}
}
