/*
 * String event names dispatched when the application pauses or resumes.
 */
namespace VIEW.RENRODEX.Common
{
	public class SystemEvents
	{
		public SystemEvents ()
		{
		}

		public const string PAUSE = "PAUSE";
		public const string RESUME = "RESUME";
	}
}
