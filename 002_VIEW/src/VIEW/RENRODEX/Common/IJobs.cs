using strange.extensions.dispatcher.eventdispatcher.api;

/**
 * An abstraction of things the program needs to do.
 */
namespace VIEW.RENRODEX.Common
{
	public interface IJobs
	{
		int fg 
		{
			get;
			set;
		}
		IEventDispatcher dispatcher { get; }
		void StartJob(object job, bool foreground);
		/// <summary>
		/// Finish takes the same job object that was given to StartJob, along with its result or
		/// error flag.
		/// </summary>
		void Finish(object job, object returnValue, bool error);
	}
}
