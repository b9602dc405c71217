/*
 * Fluent actor test builder where each setter returns the builder, so calls chain in one
 * expression.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
	public interface ITestActorVO
	{
		ITestActorVO Position(string val);
		ITestActorVO Name(string val);
		ITestActorVO Gender (string val);
		ITestActorVO Appearance(string val);
		ITestActorVO AppearanceAlternative(string val);
	}
}
