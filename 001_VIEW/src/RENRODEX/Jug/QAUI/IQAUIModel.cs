using UnityEngine;
using VIEW.RENRODEX.VoiceRecognition;
using strange.extensions.dispatcher.eventdispatcher.api;
namespace VIEW.RENRODEX.Jug.QAUI{
	/// <summary>
	/// Model Interface for De Model Data
	///
	/// Responsible for storing, retrieving, sorting and modifing data
	/// It is dumb and responds to passive requests from the Mediators
	/// </summary>

	public interface IQAUIModel{
		/// <summary>
		/// Get-only dispatcher: listeners attach to the implementation's instance, which can't be
		/// swapped out.
		/// </summary>
		IEventDispatcher dispatcher { get; }
		string moduleName { get;set;}
	}

}
