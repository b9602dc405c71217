/*
 * Declares reachability monitoring by key, either by url with an optional response signature or by
 * pinging an ip, with status read per key.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using System;

namespace VIEW.RENRODEX.Common
{
	public interface IWatchdogService
	{
		/// <summary>
		/// refreshTime defaults to default(TimeSpan), which is a zero span.
		/// </summary>
		void StartMonitoring(string key, string url, TimeSpan refreshTime = default(TimeSpan), string responseSignature = null);
		void StartPinging(string key, string ip, TimeSpan refreshTime = default(TimeSpan));
		bool GetReachability(string key);

		IEventDispatcher dispatcher { get; set; }
	}
}
