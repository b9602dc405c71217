namespace VIEW.RENRODEX.Jug.Map
{
	/// <summary>
	/// Holds one unassigned field per map shell command, typed as that command. The field names
	/// match the command words that the shell scripts here queue, such as map_confirm and
	/// map_transition. load_adventure_spreadsheet is the only string field, and it holds an event
	/// name.
	/// </summary>
	public class MapCommands
	{
	    AdvanceCommand map_advance;

		FocusCommand map_focus;
		ConfirmPopupCommand map_confirm;
		ConfirmPronunciationCommand map_pronun;

		TransitionCommand map_transition;
		StartAdventureCommand map_start_adv;
		FigureOutHighlightCommand map_highlight;
		SkillUpCommand map_skill_up;
		SkillDownCommand map_skill_down;
		ComingSoonPopupCommand map_coming_soon;

		SelectAdventureCommand map_select;
		SelectPronunciationCommand map_select_pronun;

		StopMusicCommand stop_music;
		StartPronunciationCommand start_pronun;

		private string load_adventure_spreadsheet = "COMMAND_DEV_LOAD_ADV_SHEET";
	}
}
