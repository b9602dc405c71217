/*
 * Fluent goal builder where each setter returns the builder so calls chain. Only DisableOnComplete
 * takes a bool; the rest take strings.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
	public interface ITestGoalVO
	{
		ITestGoalVO Location(string val);

		ITestGoalVO NameNative(string val);

		ITestGoalVO NameForeign(string val);

		ITestGoalVO Cast(string val);

		ITestGoalVO OnCompleteActions(string val);

		ITestGoalVO DisableOnComplete (bool val);

		ITestGoalVO NextGoal(string val);
	}
}
