/*
 * Fluent config builder with string, bool and int overloads of Value.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
	public interface ITestConfigDataVO
	{
		ITestConfigDataVO Value (string val);
		ITestConfigDataVO Value (bool val);
		ITestConfigDataVO Value (int val);
	}
}
