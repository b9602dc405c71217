/*
 * Event name the texture pool dispatches with a TextureResult payload.
 */
namespace VIEW.RENRODEX.Common
{
	public class TexturePoolEvent
	{
		public TexturePoolEvent ()
		{
		}

		internal const string DOWNLOAD_COMPLETE = "DOWNLOAD_COMPLETE";
	}
}
