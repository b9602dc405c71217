/*
 * Plays the map movement that follows an adventure as a queued shell script, holding the command
 * with Retain until the shell dispatches FINISHED. After new_user_adv or a pronunciation step, it
 * focuses and moves to the next adventure. Otherwise it moves from the adventure to its
 * pronunciation node. Config flags in globals can add an automatic confirm or select and record
 * the last played id.
 */
namespace VIEW.RENRODEX.Jug.Map
{
	using System.Collections.Generic;
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Common.Model;
	using VIEW.RENRODEX.Jug.Common;

	public class AdvanceCommand : ShellCommand
	{
		private Shell shell = new Shell();
	
		class MyArgs
		{
			/// <summary>
			/// Argument 1 says whether the finished step was a pronunciation step. Argument 2 is
			/// the adventure that was just left.
			/// </summary>
			[ShellArg(1)]
			public bool pronunciation = false;

			[ShellArg(2)]
			public string prev_adv = null;
		}

		[Inject] public IObjectivesModel objectives { get; set; }
		[Inject] public IGameConfigModel gameConfigModel { get; set; }

		public override void ShellExec(string[] args)
		{
			MyArgs a = ArgParse<MyArgs>(args);
		
			string next_id = null;
			// Any exception thrown by NextAdventure is swallowed, leaving next_id null.
			try
			{
				next_id = this.gameConfigModel.NextAdventure(a.prev_adv);
			}
			catch 
			{
			
			}


			// With no next adventure, nothing is queued and no Retain is taken.
			if(next_id == null)
			{
				return;
			}

			this.Retain();
			this.shell.dispatcher.AddListener(Shell.FINISHED, Finished);
			List<string> cmds = new List<string>();

			// Example: prev_adv new_user_adv with a next adventure a2 queues map_focus a2 true,
			// then map_transition new_user_adv a2.
			if(a.prev_adv == "new_user_adv" || a.pronunciation)
			{

				cmds = new List<string>(new string[]{
					"tut_block_input true",
					"sleep 0.5",
					"map_focus " + next_id + " true",
					"sleep 1",
					"map_transition " + a.prev_adv + " " + next_id,
					"sleep 2.0",
					"tut_block_input false",
				});

				// if this is set, we dont need to be autoadvanced
				if(Globals.Instance.Get<bool>("sheet.config.autoadvance.value"))
				{
					cmds.Add("map_confirm " + next_id);
				}

				if(Globals.Instance.Get<bool>("sheet.config.update_last_played_on_complete.value"))
				{
					Globals.Instance.Set("progress.effects.lastPlayed", next_id);
				}
			}
			else 
			{
				// For prev_adv a1 this moves to the node a1_pronun. Here next_id serves only as
				// the check above.
				cmds = new List<string>(new string[]{
					"tut_block_input true",
					"sleep 0.5",
					"map_transition " + a.prev_adv + " " + a.prev_adv + "_pronun",
					"sleep 2.0",
					"tut_block_input false",
				});

				// if this is set, we dont need to be autoadvanced
				if(Globals.Instance.Get<bool>("sheet.config.autoadvance.value"))
				{
					cmds.Add("map_select_pronun " + a.prev_adv);
				}

				if(Globals.Instance.Get<bool>("sheet.config.update_last_played_on_complete.value"))
				{
					Globals.Instance.Set("progress.effects.lastPlayed", a.prev_adv + "_pronun");
				}
			}

			this.shell.Queue(cmds.ToArray());
		}

		/// <summary>
		/// Removing the listener before Release keeps a later FINISHED from this shell from
		/// reaching a released command.
		/// </summary>
		private void Finished()
		{
			this.shell.dispatcher.RemoveListener(Shell.FINISHED, Finished);
			this.Release();
		}

	}
}
