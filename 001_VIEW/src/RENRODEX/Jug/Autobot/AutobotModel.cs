/*
 * Runs a scripted pass through the game by queuing shell command lines on a private Shell with
 * echo turned on. It logs completion when that shell dispatches FINISHED.
 */
namespace VIEW.RENRODEX.Jug.Autobot
{
	using UnityEngine;
	using VIEW.RENRODEX.Common;

	public class AutobotModel : IAutobotModel
	{
		private Shell shell;

		public AutobotModel()
		{
		}

		public void Start()
		{
			shell = new Shell();
			shell.echo = true;
			// Finish removes this same listener, so the completion log is written once.
			shell.dispatcher.AddListener("FINISHED", Finish);

			shell.Queue(new string[]{
				  "tut_block_input true",
				  "unlock_all",
				  "wait_and_press welcome_play male_button map_button_mini_level_1 go_now",
				  "autobot_wait_module Adventure",
				  "tut_block_input false",
			 });
		}

		private void Finish()
		{
			Debug.Log("Autobot complete.");
			shell.dispatcher.RemoveListener("FINISHED", Finish);
		}
	}
}
