using UnityEngine;
using VIEW.RENRODEX.VoiceRecognition;
using strange.extensions.dispatcher.eventdispatcher.api;
namespace VIEW.RENRODEX.Jug.FTM{
	/// <summary>
	/// Model Interface for De Model Data
	///
	/// Responsible for storing, retrieving, sorting and modifing data
	/// It is dumb and responds to passive requests from the Mediators
	/// </summary>

	public interface IFTMModel{
		string moduleName { get; set; }
		string nativeLanguageId { get; set; }
		string courseId { get; set; }
		/// <summary>
		/// No reset method is declared here, so whoever sets this flag also has to clear it.
		/// </summary>
		bool alreadyLoadedSpreadsheet { get; set; }
	}

}
