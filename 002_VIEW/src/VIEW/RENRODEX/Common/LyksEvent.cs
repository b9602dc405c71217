/*
 * Holds the string constant that names the rewards-complete event.
 */
namespace VIEW.RENRODEX.Common {
	public class LyksEvent {
		public const string REWARDS_COMPLETE = "REWARDS_COMPLETE";
	}
}
