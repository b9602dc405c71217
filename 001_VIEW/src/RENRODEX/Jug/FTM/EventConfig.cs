using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.FTM
{
	/// <summary>
	/// Event keys the first-time menu sends to the module manager; the same strings the manager
	/// listens for.
	/// </summary>
	public static class EventConfig
	{
		public const string MODULE_COMPLETE = RENRODEXEvent.MODULE_COMPLETE;
	}
}
