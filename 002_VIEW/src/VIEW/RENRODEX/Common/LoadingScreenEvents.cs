/*
 * String event keys for loading-screen changes; the BACKGROUND_CHANGED key's value differs from
 * its field name.
 */
namespace VIEW.RENRODEX.Common
{
	public class LoadingScreenEvents
	{
		public static readonly string VISIBILITY_CHANGED = "VISIBILITY_CHANGED";
		public static readonly string BACKGROUND_CHANGED = "TEXTURE_CHANGED";
		public static readonly string HINT_CHANGED = "HINT_CHANGED";
		public static readonly string LEARN_ENGLISH_CHANGED = "LEARN_ENGLISH_CHANGED";
	}
}
