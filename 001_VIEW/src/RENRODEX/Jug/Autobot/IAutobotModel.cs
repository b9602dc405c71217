/*
 * Contract that exposes only a parameterless Start entry point.
 */
namespace VIEW.RENRODEX.Jug.Autobot
{
	public interface IAutobotModel
	{
		void Start ();
	}
}
