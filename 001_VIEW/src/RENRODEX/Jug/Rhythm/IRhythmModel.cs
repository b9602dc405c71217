/*
 * Shared state for a rhythm activity. It holds the music clip and beat data, the playback clock,
 * pitch and hit window, mode and tutorial flags, vocab volley settings, precache counts, pause
 * ramping, and which HUD parts to show, along with a read-only event dispatcher. RhythmVocabGuess
 * lists the outcomes of a guess with fixed codes 0 through 3.
 */
using UnityEngine;
using System.Collections.Generic;
using VIEW.RENRODEX.VoiceRecognition;
using strange.extensions.dispatcher.eventdispatcher.api;
namespace VIEW.RENRODEX.Jug.Rhythm{
	/// <summary>
	/// Model Interface for De Model Data
	///
	/// Responsible for storing, retrieving, sorting and modifing data
	/// It is dumb and responds to passive requests from the Mediators
	/// </summary>
	public enum RhythmVocabGuess
	{
		/// <summary>
		/// The values are explicit, so each numeric code stays the same even if the members are
		/// reordered.
		/// </summary>
		CORRECT = 0,
		SKIPPED_CORRECT = 1,
		MISSED_CORRECT = 2,
		HIT_INCORRECT = 3,
	}

	public interface IRhythmModel{
		string moduleName { get;set;}
		string activity { get; set; }
		string label { get; set; }

		/// <summary>
		/// Only a getter is exposed, so callers change the set's contents in place rather than
		/// replacing the set.
		/// </summary>
		HashSet<string> ids { get; }

		AudioClip music { get;set;}
		string beats {get;set;}
		float firstBeatTime { get; set;}
		float lastBeatTime {get;set;}
		float lipSync { get; set;}

		bool playing { get;set;}
		float pitch { get;set;}
		/// <summary>
		/// The clock values time, startTime and resumeTime are double, while the beat marks above
		/// are float.
		/// </summary>
		double time { get;set;}
		double startTime { get;set;}
		double resumeTime { get;set;}
		double hitWindow { get;set;}

		string currentTargetId { get; set; }

		bool duckMusic { get; set; }
		float duckMusicVolume { get; set; }

		bool reverseMode { get;set;}

		bool straightTextMode { get; set; }
		bool straightImageMode { get; set; }

		bool failed { get; set; }
		bool tutorial { get;set;}
		bool tutorialForce { get; set; }
		bool tutorialCompleted { get; set; }

		bool afterFirstVolley { get;set;}

		float maxMusicVolume { get; set; }

		//Vocab Handler
		int vocabVolleyCount { get;set;}
		int vocabTrainingCount { get;set;}
		float vocabSubjectPercent { get;set;}
		bool extendFinalVolley { get; set; }
		bool roundRobinVolleys { get; set; }

		string seed { get; set; }

		float streamVisibleWindow { get; set; }

		RhythmActivitiesJSON settings { get; set; }

		int precacheObjectCount { get; set; }
		int precacheSubjectCount { get; set; }
		float tempoHintDistance { get; set; }

		bool pause { get; set; }
		float pauseRamp { get; set; }

		bool showHealthBar { get; set; }
		bool showMultplier { get; set; }
		bool showScore { get; set; }
		bool showSubject { get; set; }
		IEventDispatcher dispatcher { get; }
	}
}
