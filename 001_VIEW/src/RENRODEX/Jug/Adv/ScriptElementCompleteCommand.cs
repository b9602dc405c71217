/*
 * Finishes the active script element and decides what runs next. The event data is a bool that
 * says whether the element was skipped. The element is marked complete, and its on-complete
 * actions run only when it was not skipped and the activity is not an assessment. If those actions
 * changed the element index, which they signal through the ScriptElementIndexChanged global, this
 * command stops. Otherwise it advances to the next element and runs it, or completes the goal
 * after the last element. A missing goal or element is logged as fatal.
 */
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ScriptElementCompleteCommand : EventCommand
	{
		[Inject] public IAdvModel model { get; set; }
		[Inject] public IGlobalVarService globalsService { get; set; }

		public override void Execute()
		{
			bool skipped = (bool)evt.data;
			
			GoalVO activeGoal = model.activeGoal;

			if(activeGoal == null)
			{
				logFatal ("Could not find active goal!");
				return;
			}

			ScriptElementVO scriptElement = model.activeScriptElement;
			
			if( scriptElement == null )
			{
				logFatal ("ScriptElementCompleteCommand: Could not find active script element!");
				return;
			}

			scriptElement.isComplete = true;

			//Clear last active script for on_success rules (for the ChangeScriptElementCommand)
			model.activeScriptElement = null;

			// Reset before the on-complete actions run, so that a true value read below can only
			// come from those actions.
			globalsService.Set( AdvGlobals.ScriptElementIndexChanged, false );

			if (!skipped && !model.activity.is_assesment)
				scriptElement.performOnCompleteActions ();

			bool indexChanged = false;
			GlobalVar var = globalsService.Get( AdvGlobals.ScriptElementIndexChanged );
			if( var != null )
			{
				indexChanged = var.boolVar;
			}

			if( indexChanged )
			{
				return;
			}

			// Move on to the next script element if there's any left, 
			// or complete the goal.
			int				index		= activeGoal.currentScriptElementIndex;
			int 			count 		= activeGoal.scriptElements.Count;
			
			// With index 2 and count 3, 2 + 1 >= 3, so the goal completes; with index 1 it would
			// move on to element 2.
			if( index + 1 >= count )
			{
				AdvFiniteController.main.state.GoalCompleted();
			}
			else
			{
				// Steps one element forward relative to the current index, then runs the new
				// element.
				dispatcher.Dispatch( "COMMAND_CHANGE_SCRIPT_ELEMENT", new ChangeScriptElementParams { val = 1, absolute = false } );
				dispatcher.Dispatch( "COMMAND_RUN_SCRIPT_ELEMENT" );
			}
		}

		/// <summary>
		/// Adds context to the fatal log: the active mod type (NORMAL when there is no activity
		/// state) and the adventure id.
		/// </summary>
		private void logFatal( string msg )
		{
			string modType = "NORMAL";
			if( model.activityState != null )
			{
				modType = model.activityState.GetActiveMod();
			}

			string actId = "UNKNOWN";
			actId = model.id;

			dispatcher.Dispatch( "COMMAND_LOG_FATAL",
				new LogFatalParams
				{
					DebugMessage = msg,
					AdventureModType = modType, 
					AdventureActivityID = actId
				});
		}
	}
}
