using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;

using System.Collections.Generic;

using UnityEngine;

namespace VIEW.RENRODEX.Common
{
/// <summary>
/// This class keeps track of the jobs that the Shell had launched and manages returning a response to the receiver
/// of the result.  You'd implement this class directly in an RI like app to get access to the Operations or in your
/// app-specific context if you want to manage the retrieval of the returned value as well.
/// 
/// When a job is started it is given a unique job number.  This number is then sent back to the receiver(s) of the
/// returned value(s) for use however it sees fit.
/// </summary>
public class Jobs : IJobs
{
	public Jobs()
	{	
		dispatcher = new EventDispatcher();
	}

	
	public IEventDispatcher dispatcher { get; set; }
	/// <summary>
	/// Job number of the current foreground job. 0 means there is none, since numbering starts at
	/// 1.
	/// </summary>
	public int fg { get; set; }

	
	public void StartJob(object job, bool foreground)
	{
		int jobNum = nextJob++;
		// Starting the same job object twice throws, because the dictionary keys must be unique.
		jobs.Add(job, jobNum);

		// The logic here is to handle foreground jobs being set by either the Shell or some other category
		if (foreground)
		{
			// The new job still takes over as foreground. The older job then finishes as a
			// background job.
			if (fg != 0)
				Debug.LogWarning("SHELL: Trying to make a job the foreground job, but there is already a foreground task.");

			fg = jobNum;
		}

		// Dispatch the JOB_START for listeners so that they can track the effective job number!
		dispatcher.Dispatch(ShellEvent.JOB_START, jobNum);
	}


	/// <summary>
	/// This is the method that needs to get called by a process when it's job is done.  This will dispatch the returned
	/// data and the job number that generated that data to the appropriate dispatcher.
	/// </summary>
	public void Finish(object job, object returnValue, bool error)
	{
		// Unknown or already finished jobs are ignored, so each job can complete only once.
		if (!jobs.ContainsKey(job))
		{
			Debug.LogWarning("SHELL: Trying to finish a job that we aren't tracking.");
			return;
		}

		int	jobNum = jobs[job];
		jobs.Remove(job);

		JobResults results = new JobResults();
		results.jobNum = jobNum;
		results.returnValue = returnValue;
		results.error = error;

		// Is this job the current foreground such that we send it's response to the foreground complete event, or
		// is it a background job?
		if (jobNum == fg)
		{
			// Cleared before dispatching, so a listener can start a new foreground job straight
			// away.
			fg = 0;
			dispatcher.Dispatch(ShellEvent.FOREGROUND_JOB_COMPLETE, results);
		}
		else
		{
			// Background jobs don't need to have a numerical id, that's an artifact for FG jobs.
			dispatcher.Dispatch(ShellEvent.BACKGROUND_JOB_COMPLETE, results);
		}
	}


	// <job, job number>
	private Dictionary<object, int> jobs = new Dictionary<object, int>();
	// The next job number to assign when a process starts a job.
	private int	nextJob = 1;
}


/// <summary>
/// When a job has been completed, the result of the job is returned on an event.  This is the structure of said
/// payload so that the recipient can sort out what the returned value actually means.
/// </summary>
public class JobResults
{
	public int jobNum;
	public object returnValue;
	public bool error;
}


//-------------------------------------------------------------------------------------------------------------------//

/// <summary>
/// Provides constants for event types that the Job can dispatch when a launched Operation completes.
/// </summary>
/// 
public class ShellEvent
{
	public const string JOB_START = "JOB_START";
	public const string FOREGROUND_JOB_COMPLETE = "FOREGROUND_JOB_COMPLETE";
	public const string BACKGROUND_JOB_COMPLETE = "BACKGROUND_JOB_COMPLETE";
}
}
