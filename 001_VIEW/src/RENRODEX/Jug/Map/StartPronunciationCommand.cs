namespace VIEW.RENRODEX.Jug.Map
{
	using UnityEngine;
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Common.Model;
	using VIEW.RENRODEX.Jug.Common;

	/// <summary>
	/// Console command start_pronun &lt;activity&gt;: hands the pronunciation activity and its data
	/// sheet (the json_data_sheet of its row in the launch sheet's pronunciation_activities) to the
	/// Pronunciation module through "runtime.pronunciation", and starts that module.
	/// </summary>
	public class StartPronunciationCommand : ShellCommand
	{
		[Inject] public IObjectivesModel objectivesModel { get; set; }

		class MyArgs
		{
			[ShellArg(1)]
			public string activity;
		}

		public override void ShellExec(string[] args)
		{
			MyArgs a = ArgParse<MyArgs>(args);
			if (!objectivesModel.activities.ContainsKey(a.activity))
			{
				throw new ShellArgException("Unknown pronunciation activity: " + a.activity);
			}
			string sheet = Globals.Instance.Get<string>("sheet.pronunciation_activities." + a.activity + ".json_data_sheet");
			if (string.IsNullOrEmpty(sheet))
			{
				throw new ShellArgException("No pronunciation sheet for " + a.activity);
			}

			Debug.Log("Starting pronunciation " + a.activity);
			Globals.Instance.Set("runtime.pronunciation.activity", a.activity);
			Globals.Instance.Set("runtime.pronunciation.sheet", sheet);
			dispatcher.Dispatch("COMMAND_START_MODULE", new string[] { "COMMAND_START_MODULE", "Pronunciation" });
		}
	}
}
