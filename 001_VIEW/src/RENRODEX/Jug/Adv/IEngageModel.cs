/*
 * Holds a goal and its active script element as settable state.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
	public interface	IEngageModel
	{
		GoalVO goal { get; set; }
		ScriptElementVO activeScriptElement { get; set; }
	}
}
