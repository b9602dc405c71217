/*
 * Syncs one save blob through iCloud key-value data stored under SAVE_KEY. Start subscribes to the
 * manager's init and data callbacks and then calls init. A successful init marks the strategy
 * connected and pulls at once, and the data callback parses the string into a SaveStateObject and
 * hands it to PersistenceModel.main. Push does nothing until both the connection is up and that
 * first read has arrived. Each failure records a status message, logs it, reports a remote failure
 * and, on the start, init and pull paths, sets remoteReady so waiting code is released.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.Common;

public class IosPersistenceStrategy : IPersistenceStrategy
{
	private bool _started;
	private static string SAVE_KEY = "SAVE_KEY";
	private bool isConnected = false;
	private bool isReadComplete = false;
	private string failureMessage = string.Empty;

	public IosPersistenceStrategy()
	{
		this._started = false;
	}

	public void Start()
	{
		// Guards against double subscription: a second Start would add the handlers again, and
		// each callback would then fire twice.
		if (this._started)
			return;
		this._started = true;
		try
		{
			iCloudManager.OnCloudDataReceivedAction += new Action<iCloudData>(this.OnCloudDataReceivedAction);
			iCloudManager.OnCloundInitAction+=new Action<ISN_Result>(this.OnCloudInitAction);
			iCloudManager.instance.init();
			
		}
		catch
		{
			this.SetFailureMessageAndLogError("There was an error initializing icloud support.");
			PersistenceModel.main.remoteReady = true;
		}
	}

	public string GetStatus()
	{
		if (this.failureMessage != string.Empty)
			return this.failureMessage;
		if(!this.isConnected)
			return "iCloud not connected";
		return "iCloud Connected";
	}
	
	private void OnCloudInitAction(ISN_Result result)
	{
		if(result.IsSucceeded)
		{
			this.isConnected = true;
			this.Pull();
		}
		else
		{
			this.isConnected = false;
			this.SetFailureMessageAndLogError("Please log into iCloud, and enable Drive in order to all PriteDex to sync Data between devices.");
		}
		
		PersistenceModel.main.remoteReady = true;
	}

	
	
	private void OnCloudDataReceivedAction(iCloudData data)
	{
		// Callbacks for other keys are ignored; an empty value still passes a blank
		// SaveStateObject on to the model.
		if(data.key == SAVE_KEY)
		{
			this.isReadComplete = true;
			SaveStateObject ret = new SaveStateObject();
			
			if(!data.IsEmpty)
			{
				ret.ReadBigString(data.stringValue);
			}
			

			PersistenceModel.main.remoteReady = true;
			PersistenceModel.main.SetRemoteData(ret);
		}
	}
	

	public void Pull()
	{
		try
		{
			if (this.isConnected)
			{
				iCloudManager.instance.requestDataForKey(IosPersistenceStrategy.SAVE_KEY);
			}
		}
		catch
		{
			this.SetFailureMessageAndLogError("iCloud failed to load.");
			PersistenceModel.main.remoteReady = true;
		}
	}

	private void SetFailureMessageAndLogError(string msg)
	{
		this.failureMessage = msg;
		Debug.LogError(this.failureMessage);
		PersistenceModel.main.setRemoteFailure();
	}

	public void Push (SaveStateObject state)
	{
		try
		{
			if(!this.isConnected)
				return;
			// Writing before the first read arrives could replace the remote save with local state
			// that never saw the remote copy.
			if(!this.isReadComplete)
				return;

			state.AddTimeStamp();
			
			iCloudManager.instance.setString(SAVE_KEY, state.GetBigString());
		}
		catch
		{
			this.SetFailureMessageAndLogError("iCloud failed to save.");
			return;
		}
		
		PersistenceModel.main.setSaveComplete();
	}
}
