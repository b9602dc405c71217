/*
 * Event names that DownloadService listens for on the error-handling service's dispatcher.
 */
namespace VIEW.RENRODEX.Common
{
	public class ErrorHandlingEvent
	{
		public const string RETRY = "RETRY";
		public const string FAIL = "FAIL";
	}
}
