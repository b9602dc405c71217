/*
 * Runs scripts line by line, sending one queued command at a time to ShellExecuter and moving to
 * the next when the jobs dispatcher reports FOREGROUND_JOB_COMPLETE. Lines shaped like
 * address:message are posted to PostOffice instead of being queued. When the queue runs dry, the
 * shell removes its listener and announces FINISHED on both dispatchers and through
 * onShellComplete.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common
{
	public class Shell : IShell {
		public const string FINISHED = "FINISHED";

		Dispatcher _goodDispatcher = new Dispatcher();
		public Dispatcher GoodDispatcher {
			get { return this._goodDispatcher; }
		}
		public delegate void OnShellComplete();
		public event OnShellComplete onShellComplete;

		Queue<string> cmds = new Queue<string>();

		public Shell() {
			this.jobs = new Jobs();
			this.dispatcher = new strange.extensions.dispatcher.eventdispatcher.impl.EventDispatcher();
		}

		public IEventDispatcher dispatcher {
			get;
			set;
		}			

		public IJobs jobs {
			get;
			set;
		}

		public bool echo {
			get;
			set;
		}

		public void Queue(string script) {
			QueueInternal(script);
		}

		/// <summary>
		/// Each line is trimmed before queuing. Passing false for executeImmediately lets a whole
		/// collection be queued before the first command starts.
		/// </summary>
		void QueueInternal(string script, bool executeImmediately = true) {
			if (string.IsNullOrEmpty(script)) {
				return;
			}

			string[] cmds = script.Split (new char[]{ '\n' });
			for (int i = 0; i < cmds.Length; i++) {
				QueueLine (cmds [i].Trim (), executeImmediately);
			}
		}

		public void Queue(ICollection<string> script) {
			foreach (string s in script) {
				QueueInternal(s, false);
			}
			// Starts only when jobs.fg is 0; otherwise the running job's completion event advances
			// the queue.
			if (jobs.fg == 0) {
				Advance();
			}
		}

		private void QueueLine(string line, bool executeImmediately) {
			if (CheckForPostOffice(line)) {
				return; //post office does its own thing in the background
			}
			// The listener also marks a running script: it is added on the first queued line and
			// removed when the queue empties, which is the only point where FINISHED is sent. A
			// script made only of post-office lines therefore never sends FINISHED.
			if (!jobs.dispatcher.HasListener ((object)"FOREGROUND_JOB_COMPLETE", OnForgroundJobComplete)) {
				jobs.dispatcher.AddListener ((object)"FOREGROUND_JOB_COMPLETE", OnForgroundJobComplete);
			}
			cmds.Enqueue(line);
			if (executeImmediately && jobs.fg == 0) {
				Advance();
			}
		}

		private bool CheckForPostOffice(string line) {
			int location = line.IndexOf(':');
			// Posts when the colon comes before the first space, or when there is a colon and no
			// space: "ui:open menu" posts "open menu" to "ui", while "run a:b" is queued. A colon
			// at the start or end of the line leaves it queued.
			if (location < line.IndexOf(' ') || (location > 0 && line.IndexOf(' ') == -1)) {
				if (location > 0 && location < line.Length - 1) {
					string address = line.Substring(0, location);
					string message = line.Substring(location + 1);
					PostOffice.Instance.Post(address, message);
					return true;
				}
			}
			return false;
		}

		private void OnForgroundJobComplete(IEvent evt) {
			JobResults results = (JobResults)evt.data;
			if (results.error) {
				Debug.LogError("Command failed to execute.");
			}
			// A failed command is logged, but the next one still runs.
			Advance();
		}

		private void Advance() {
			if (cmds.Count > 0) {
				string cmd = cmds.Dequeue();
				if (echo) {
					Debug.Log(cmd);
				}
				ShellExecuter.Instance.Execute(cmd, this);
			} else {
				if (jobs.dispatcher.HasListener ((object)"FOREGROUND_JOB_COMPLETE", OnForgroundJobComplete)) {
					jobs.dispatcher.RemoveListener ((object)"FOREGROUND_JOB_COMPLETE", OnForgroundJobComplete);

					this.dispatcher.Dispatch (Shell.FINISHED, this);
					GoodDispatcher.Dispatch (Shell.FINISHED, this);

					if (onShellComplete != null) {
						onShellComplete.Invoke();
					}
				}
			}
		}
	}

	/// <summary>
	/// Execute series of steps sequencely. This is the work horse for running the jobs together.
	/// </summary>
	public class ShellService : Shell
	{
		public ShellService ()
		{
		}
	}
}
