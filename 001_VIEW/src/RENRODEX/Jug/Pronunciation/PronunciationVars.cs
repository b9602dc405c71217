/*
 * Key strings for the shared Globals store and for persistence. Keys under runtime. hold
 * per-session pronunciation state, sheet. keys read configuration sheets, and progress. keys hold
 * completion progress. The dot-prefixed suffix constants are appended to an activity id to build
 * per-activity keys.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
    public class PronunciationVars
	{
		/// <summary>
		/// Read as a string; AudioFilePlayer's error log uses the same literal.
		/// </summary>
		public const string ACTIVITY_ID = "runtime.pronunciation.activity";

		public const string RUNTIME 		 	= "runtime.pronunciation";
		public const string CONTENT 			= "runtime.pronunciation.data.content";
		/// <summary>
		/// Ends with a dot, so it serves as a prefix to which a name is appended.
		/// </summary>
		public const string ACTORS	 			= "runtime.pronunciation.actors.";
		public const string SHEET_ID 			= "runtime.pronunciation.sheet";
		public const string SHEET_DATA 			= "sheet.pronunciation";
		/// <summary>
		/// Holds a StateMachine.State value, which StateMachine rewrites on each transition.
		/// </summary>
		public const string OVERALL_STATE  		= "runtime.pronunciation.state";
		public const string GAMEPLAY_STATE  	= "runtime.pronunciation.gameplayState";
		public const string CONTENT_STATE  		= "runtime.pronunciation.contentState";

		public const string RECORDING_STATE   	= "runtime.pronunciation.recording.state";
		public const string RECORDING_ENABLED 	= "runtime.pronunciation.recording.enabled";
		/// <summary>
		/// Holds an AudioClipContainer, which AudioRepeat plays back.
		/// </summary>
		public const string RECORDED_AUDIO 		= "runtime.pronunciation.recording.audio";
		public const string PREVIOUS_REQUEST_ERROR = "runtime.pronunciation.recording.previousRequestError";
		public const string WORST		   		= "runtime.pronunciation.recording.worst";
		public const string RATINGS		   		= "runtime.pronunciation.recording.ratings";
		public const string PHONEMES		   	= "runtime.pronunciation.recording.phonemes";
		public const string PHONEME_SCORES	   	= "runtime.pronunciation.recording.phonemeScores";
		/// <summary>
		/// Replay start and stop times as floats in seconds, read by AudioRepeat for a single-word
		/// replay.
		/// </summary>
		public const string REPLAY_START_TIME 	= "runtime.pronunciation.recording.replayStart";
		public const string REPLAY_STOP_TIME 	= "runtime.pronunciation.recording.replayStop";


		public const string TEXT 				= "runtime.pronunciation.data.text";
		/// <summary>
		/// Relative path of the prompt audio; AudioFilePlayer requests it whenever the value
		/// changes.
		/// </summary>
		public const string TEXT_AUDIO 			= "runtime.pronunciation.data.audio";
		public const string HIGHLIGHT 			= "runtime.pronunciation.data.highlight";
		public const string CURRENT 			= "runtime.pronunciation.data.current";
		/// <summary>
		/// Playback position of the prompt audio in seconds, or -1 while it is not playing.
		/// </summary>
		public const string AUDIO_TIME 			= "runtime.pronunciation.audio.time";

		public const string ACTOR 				= "runtime.pronunciation.actor";
		/// <summary>
		/// Written by Face on every LateUpdate. Position is the widget center in viewport space,
		/// shifted so the screen center is 0, and size is the absolute viewport extent between its
		/// corners.
		/// </summary>
		public const string FACE_POSITION 		= "runtime.pronunciation.face.position";
		public const string FACE_SIZE 			= "runtime.pronunciation.face.size";

		/// <summary>
		/// Count of times the mic instruction has been shown; Instructions hides the text at once
		/// when this exceeds 3.
		/// </summary>
		public const string INSTRUCTIONS_SEEN 	= "runtime.pronunciation.instructions";

		public const string FOCUSED_PHONEME 	= "runtime.pronunciation.phoneme";
		public const string LEARNED_PHONEMES 	= "runtime.pronunciation.learned_phonemes";
		public const string TOTAL_LEARNED_PHONEMES = "runtime.pronunciation.total_learned_phonemes";
		public const string LEVEL_LEARNED_PHONEMES = "runtime.pronunciation.level_learned_phonemes";

		public const string ALL_LEARNED_PHONEMES = "progress.pronunciation.all_learned_phonemes";

		// Accessors for getting and saving off number of times a activity has been been completed
		public const string ACTIVITY_PROGRESS_PREFIX = "progress.activities.";
		/// <summary>
		/// Appended directly after the activity id: "progress.activities.&lt;id&gt;.complete_count".
		/// </summary>
		public const string ACTIVITY_PROGRESS_COUNT = ".complete_count";

		// Accessors for getting the reward once we complete a phoneme level for the first time
		public const string ACTIVITY_JUG_SHEET_PREFIX = "sheet.activities.";
		/// <summary>
		/// Begins with a dot, as ACTIVITY_PROGRESS_COUNT does; the key reads
		/// "sheet.activities.&lt;id&gt;.first_time_reward".
		/// </summary>
		public const string ACTIVITY_JUG_SHEET_REWARD = ".first_time_reward";
	}
}
