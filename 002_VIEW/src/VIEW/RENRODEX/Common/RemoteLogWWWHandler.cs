/*
 * Posts batches of log lines to a log server and acts on its replies. Each batch is stored by id
 * and sent from a coroutine run on the supplied MonoBehaviour. Every send is reported to the error
 * service as a success or an error. OnErrorRetry and OnErrorFail take an event whose data is a
 * batch id; they resend that batch after a delay or report it to analytics. The server's reply
 * decides whether a batch is dropped, split, resent or reported.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VIEW;

namespace VIEW.RENRODEX.Common
{
	public class RemoteLogWWWHandler
	{

		/// <summary>
		/// A retry waits this many seconds. Replies about size or empty logs give up once a batch's
		/// attempts reach maxAttempts.
		/// </summary>
		static int attemptDelayInSeconds = 2;
		static int maxAttempts = 3;

		public const string MAX_SIZE_EXCEEDED = "Exceeded max size";
		public const string NO_LOGS_PROVIDED = "You didn't supply a log";
		public const string INVALID_ID = "Invalid id";

		MonoBehaviour wwwRunner;
		/// <summary>
		/// Maps batch ids to batches. An entry stays here until the server reports success for it
		/// or it is split, so retries can still find it.
		/// </summary>
		Dictionary<string,LogMessage> logstatus;
		IErrorHandlingService errorService;
		IAnalyticsService analytics;

		public RemoteLogWWWHandler(MonoBehaviour wwwRunner, IErrorHandlingService errorService, IAnalyticsService analyticsService)
		{
			this.wwwRunner = wwwRunner;
			this.errorService = errorService;
			analytics = analyticsService;

			logstatus = new Dictionary<string, LogMessage>();
		}

		void SetupMessage(LogMessage log)
		{
			// A duplicate id replaces the stored batch and still starts another send.
			if(logstatus.ContainsKey(log.id))
			{
				Debug.LogWarning("Already contains key: " + log.id);
				logstatus[log.id] = log;
			}
			else
			{
				logstatus.Add(log.id, log);
			}
			wwwRunner.StartCoroutine(attemptToSend(log));

		}

		public void SetupMessage(string url, List<string> logs, string user_id, string batchID, string platform, string version, string commit)
		{
			LogMessage log = new LogMessage();
			log.url = url;
			log.logs = logs;
			log.user_id = user_id;
			log.id = batchID;
			log.platform = platform;
			log.version = version;
			log.commit = commit;
			log.attempts = 0;

			SetupMessage(log);
		}

		public void OnErrorRetry(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
		{
			string log_id = evt.data as string;
			// Ids that are missing, empty or no longer stored are ignored.
			if(string.IsNullOrEmpty(log_id))
				return;

			if(!logstatus.ContainsKey(log_id))
		  	return;

		  LogMessage log = logstatus[log_id];

		  wwwRunner.StartCoroutine(WaitAndAttemptToSend(log));
		}

		public void OnErrorFail(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
		{
			string log_id = evt.data as string;
			if(string.IsNullOrEmpty(log_id))
				return;

			if(!logstatus.ContainsKey(log_id))
		  	return;

		  LogMessage log = logstatus[log_id];
		  string message = "Remote logging error:  Could not connect to " + log.url + " after " + log.attempts + " retries";

		  if(analytics != null)
		  	analytics.LogException(message, false, null);
		}

		IEnumerator WaitAndAttemptToSend(LogMessage log)
		{
			// The nested coroutine is yielded so that this routine ends only after the send
			// finishes.
			yield return new WaitForSeconds(attemptDelayInSeconds);
			yield return wwwRunner.StartCoroutine(attemptToSend(log));
		}

		IEnumerator attemptToSend(LogMessage log)
		{
		  var result = new WWWResult();
		  yield return wwwRunner.StartCoroutine(GetData(log, result));

			log.attempts++;
		  if(result.success)
		  {
		  	errorService.HandleSuccess(log.id, OperationImportance.NOT_NECESSARY);
		    CheckStatus(result.www, log);
		  }
		  else
		  {
		    errorService.HandleError(log.id, OperationImportance.NOT_NECESSARY);
			}
		}

		IEnumerator GetData(LogMessage log, WWWResult result)
		{
			result.success = false;
			WWW www = new WWW(log.url, log.ToForm());
			yield return www;
			if(!www.isDone || !string.IsNullOrEmpty(www.error))
				yield break;

			result.www = www;
			result.success = true;

		}

		/// <summary>
		/// Carries the outcome back out of GetData, because iterator methods cannot take out or ref
		/// parameters.
		/// </summary>
		class WWWResult
		{
			public bool success;
			public WWW www;
		}

		void CheckStatus(WWW www, LogMessage log)
		{
			try
			{
				ResultJSON result = Newtonsoft.Json.JsonConvert.DeserializeObject<ResultJSON>(www.text);

				if(result.status == "success")
				{
					// The batch is removed by the id the server echoes back, not by the local
					// batch's id.
					if(logstatus.ContainsKey(result.id))
						logstatus.Remove(result.id);
				}

				else if(result.message.Contains(MAX_SIZE_EXCEEDED))
				{
					// After reporting, gives up once this batch has used maxAttempts; its entry
					// stays stored.
					if(log.attempts >= maxAttempts)
					{
						string message = "RemoteLogging: MaxSizeExceededError: Message exceeded the max size";
						string message2 = "RemoteLogging: MaxAttemptsReached: Message failed too many times; quitting";

						if(analytics != null)
						{
							analytics.LogException(message, false, null);
							analytics.LogException(message2, false, null);
						}

						//Prevent unnecessary analysis memory used below
						return;
					}
					// The size limit is read after the last dash. For example, a message ending in
					// "-5000" gives 5000, and the 100-byte margin leaves 4900. A non-numeric tail
					// makes int.Parse throw, and the catch below reports it.
					string val = result.message.Substring(result.message.LastIndexOf("-") + 1); 
					string message1 = "RemoteLogging: MaxSizeExceededError: Message exceeded the max size of " + val;
					
					if(analytics != null)
						analytics.LogException(message1, false, null);

					int maxSize = int.Parse(val) - 100;

					SplitAndSendLogs(logstatus[result.id], maxSize);

					log.attempts++;
					// The original batch is dropped, so only its split parts stay stored.
					logstatus.Remove(result.id);
				}

				else if(result.message.Contains(NO_LOGS_PROVIDED))
				{
					if(log.attempts >= maxAttempts)
					{
						string message1 = "RemoteLogging: NoLogsProvidedError: No logs were sent with request";
						string message2 = "RemoteLogging: MaxAttemptsReached: Message failed too many times; quitting";
						if(analytics != null)
						{
							analytics.LogException(message1, false, null);
							analytics.LogException(message2, false, null);
						}
						return;
					}

					// Together with the count taken per send, each such reply uses two attempts.
					// The first send makes 1, this raises it to 2, and the resend makes 3, so a
					// second such reply gives up.
					log.attempts++;
					if(log.logs.Count > 0)
						SetupMessage(log);

				}

				else if(result.message.Contains(INVALID_ID))
				{
					// Only reported; the batch stays stored.
					string message1 = "RemoteLogging: InvalidIDError: This really shouldn't be happening yet";
					if(analytics != null)
						analytics.LogException(message1, false, null);
				}

				else
				{
					string message1 = "RemoteLogging: Unidentified error: " + result.message;
					if(analytics != null)
						analytics.LogException(message1, false, null);
				}
			}
			catch(Exception e)
			{
				// Catches malformed JSON, a failure reply without a message, a bad size value or
				// an id that is not stored.
				if(analytics != null)
					analytics.LogException("Log server returned unhandled exception: " + e.Message, false, null);
			}
		}

		/// <summary>
		/// Greedily packs logs into new batches whose JSON form stays within maxSize UTF-8 bytes.
		/// Each packed log is sent with a new id and no attempts counted yet.
		/// </summary>
		void SplitAndSendLogs(LogMessage original, int maxSize)
		{
			string test = "{\"logs\":[";

			List<string> sendLogs = new List<string>();

			for(int i = 0; i < original.logs.Count; i++)
			{
				string log = original.logs[i];
				// test holds the prefix plus each packed log and its comma. For example, with
				// maxSize 30, a 10-byte log gives 9 + 10 + 2 = 21 and is packed, leaving test at
				// 20. A second 10-byte log gives 32, so the first batch is sent.
				if(System.Text.Encoding.UTF8.GetByteCount(test + log + "]}") > maxSize)
				{
					test = "{\"logs\":[";
					if(sendLogs.Count > 0)
					{
						// After this i-- and the loop's i++, the same log is tested again against
						// an empty batch.
						i--; //-1 because we want to resend the message that is too big

						LogMessage log_m = new LogMessage();
						// Appending the index and the time keeps the new id apart from the
						// original's.
						log_m.id = original.id + i.ToString() + Time.time.ToString();
						log_m.user_id = original.user_id;
						log_m.url = original.url;
						log_m.platform = original.platform;
						log_m.version = original.version;
						log_m.commit = original.commit;
						log_m.logs = sendLogs;

						SetupMessage(log_m);
					}
					else
					//This happens when a single log is bigger than the size. Bad! Cut out!
					{}
					sendLogs = new List<string>();
				}
				else
				{
					sendLogs.Add(log);
					test += log + ",";
				}
			}

			if(sendLogs.Count > 0)
			{
				LogMessage log_m = new LogMessage();
				log_m.id = original.id + original.logs.Count.ToString() + Time.time.ToString();
				log_m.user_id = original.user_id;
				log_m.url = original.url;
				log_m.platform = original.platform;
				log_m.version = original.version;
				log_m.commit = original.commit;
				log_m.logs = sendLogs;

				SetupMessage(log_m);
			}
		}

		private class ResultJSON
		{
			public string status {get;set;}
			public string id {get;set;}
			public string message {get;set;}
		}

		private class LogMessage
		{
		  public int attempts;
		  public string user_id;
		  public string id;
		  public string url;
		  public string platform;
		  public string version;
		  public string commit;
		  public List<string> logs;

		  public WWWForm ToForm()
		  {
		      var wwwForm = new WWWForm();
		      wwwForm.AddField("uid", this.user_id);
		      wwwForm.AddField("id", this.id);
		      // Entries are joined with commas inside brackets, which forms a JSON array when each
		      // entry is itself JSON.
		      wwwForm.AddField("logs", "[" + string.Join(",", logs.ToArray()) + "]");
					wwwForm.AddField("platform", this.platform);
					wwwForm.AddField("version", this.version);
					wwwForm.AddField("commit", this.commit);
		      return wwwForm;
		  }
		}
	}
}
