/*
 * Remote persistence strategy whose state changes come from the OnAuth callback, while Start does
 * nothing. OnAuth clears the pending-auth flag and either marks the strategy connected and pulls,
 * or sets remoteReady and records a failure. Pull returns early unless the strategy is started,
 * and after resetting saveGameRead it stops while auth is pending or the connection is down. Push
 * returns without writing until a connection exists and saveGameRead is true.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Common
{
	public class AndroidPersistenceStrategy : IPersistenceStrategy
	{
		private bool connected = false;
		private bool authPending = true;
		private bool saveGameRead = false;
		private string failureMessage = string.Empty;
		private bool _started;

		public AndroidPersistenceStrategy()
		{
			this._started = false;
		}

		public void Start()
		{
		}

		private void SetFailureMessageAndLogError(string msg)
		{
			this.failureMessage = msg;
			Debug.LogError(this.failureMessage);
			PersistenceModel.main.setRemoteFailure();
		}

		public string GetStatus()
		{
			if (this.failureMessage != string.Empty)
				return this.failureMessage;
			if(!this.connected)
				return "GPSG not connected";
			return "GPSG Connected";
		}

		public void OnAuth(bool success)
		{
			this.authPending = false;
			if(success)
			{
				this.connected = true;
				this.Pull();
			}
			else
			{
				this.connected = false;
				// remoteReady is set before the failure is recorded, so anything waiting on the
				// remote side is released even though no data will come.
				PersistenceModel.main.remoteReady = true;
				this.SetFailureMessageAndLogError("GPGS did not authenticate");
			}
		}

		public void Push(SaveStateObject state)
		{
			if(!this.connected)
				return;
			if(!this.saveGameRead)
				return;
			
			try
			{
			}
			catch
			{
				this.SetFailureMessageAndLogError("GPGS failed to save");
			}
		}

		public void Pull()
		{
			if (!this._started)
				return;
			
			this.saveGameRead = false;

			if (this.authPending) {
				Debug.Log ("remote Persistence waiting for auth");
				return;
			}

			if(!this.connected)
			{
				Debug.Log("Skipping remote load because not connect to google play");
				return;
			}
		}
	}
}
