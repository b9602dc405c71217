/*
 * Holds the string event names shared by the rhythm commands, views and barrier. Dispatchers match
 * on the string value, not on the constant's name, so COMMAND_SUBMIT_RESPONSE travels as
 * VIEW_BUTTON_PRESSED. Some events the commands use, such as the background ones, are written as
 * literals in the commands and do not appear here.
 */
namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class RhythmEvent
	{
		//COMMAND EVENTS

		public const string COMMAND_SET_LABEL = "COMMAND_SET_LABEL";

		/// <summary>
		/// Dispatched by RhythmEndCommand and RhythmMenuExitCommand, and given to the module
		/// manager as the quit event in RhythmStartCommand.
		/// </summary>
		public const string COMMAND_QUIT = "COMMAND_QUIT";

		/// <summary>
		/// Dispatched by RhythmStartCommand once the objectives sheet is ready.
		/// </summary>
		public const string COMMAND_SETUP_GAME ="COMMAND_SETUP_GAME";

		public const string COMMAND_GOD_MODE = "COMMAND_GOD_MODE";

		public const string COMMAND_ADD_BUTTON = "COMMAND_ADD_BUTTON";

		public const string COMMAND_REMOVE_BUTTON = "COMMAND_REMOVE_BUTTON";
	

		/// <summary>
		/// The payload for both downloads is an array holding this name followed by the asset id.
		/// </summary>
		public const string COMMAND_DOWNLOAD_MUSIC = "COMMAND_DOWNLOAD_MUSIC";

		public const string COMMAND_DOWNLOAD_BEATS = "COMMAND_DOWNLOAD_BEATS";

		public const string COMMAND_CREATE_SEQUENCE = "COMMAND_CREATE_SEQUENCE";

		public const string COMMAND_PRECACHE_VOICE = "COMMAND_PRECACHE_VOICE";

		public const string COMMAND_PROCESS_HERO_DATA = "COMMAND_PROCESS_HERO_DATA";

		public const string COMMAND_PRECACHE_OBJECTS = "COMMAND_PRECACHE_OBJECTS";

		public const string COMMAND_UNLOAD_MUSIC = "COMMAND_UNLOAD_MUSIC";

		public const string COMMAND_SETUP_SEQUENCE = "COMMAND_SETUP_SEQUENCE";

		/// <summary>
		/// Fired by the barrier once VIEW_MUSIC_LOADED, MODEL_SEQUENCE_SETUP_COMPLETE,
		/// MODEL_VOICES_PRECACHED, MODEL_3D_OBJECTS_READY and MODEL_BACKGROUND_READY have all
		/// arrived.
		/// </summary>
		public const string COMMAND_LOADED = "COMMAND_LOADED";

		public const string COMMAND_CORRECT = "COMMAND_CORRECT";

		public const string COMMAND_WRONG = "COMMAND_WRONG";

		public const string COMMAND_MISS = "COMMAND_MISS";

		public const string COMMAND_LOSE = "COMMAND_LOSE";

		/// <summary>
		/// The payload is the damage amount, such as damagePerMiss from MissedCommand.
		/// </summary>
		public const string COMMAND_DAMAGE = "COMMAND_DAMAGE";

		public const string COMMAND_CHANGE_TARGET = "COMMAND_CHANGE_TARGET";

		public const string COMMAND_PAUSE = "COMMAND_PAUSE";

		public const string COMMAND_RESUME = "COMMAND_RESUME";

		public const string COMMAND_CALCULATE_STATS = "COMMAND_CALCULATE_STATS";

		//EVENT DRIVEN

		public const string MODEL_VOICES_PRECACHED = "MODEL_VOICES_PRECACHED";

		public const string MODEL_PARTICLE_SHOWER = "MODEL_PARTICLE_SHOWER";

		public const string MODEL_SEQUENCE_SETUP_COMPLETE = "MODEL_SEQUENCE_SETUP_COMPLETE";

		public const string MODEL_3D_OBJECTS_READY = "MODEL_3D_OBJECTS_READY";

		public const string POWERUP_ALL_CORRECT = "POWERUP_ALL_CORRECT";

		public const string POWERUP_IMMORTAL = "POWERUP_IMMORTAL";

		public const string COMMAND_POWERUP = "COMMAND_POWERUP";

		public const string REFRESH_STREAM = "REFRESH_STREAM";


		//View->Controller Events
		//Views tell Controllers they need to do something

		public const string COMMAND_SUBMIT_RESPONSE = "VIEW_BUTTON_PRESSED";

		//Act like a model
		public const string VIEW_WORD_SKIPPED = "VIEW_WORD_SKIPPED";

		public const string VIEW_MUSIC_LOADED = "VIEW_MUSIC_LOADED";

		public const string VIEW_MUSIC_FINISHED = "VIEW_MUSIC_FINISHED";

		public const string COMMAND_START_MUSIC = "COMMAND_START_MUSIC";

		public const string DISPLAY_TEMPO = "DISPLAY_TEMPO";

		public const string START_INTRO = "START_INTRO";

		public const string START_COUNTDOWN = "START_COUNTDOWN";

		/// <summary>
		/// Sent on the cross-context dispatcher with score.results as payload.
		/// </summary>
		public const string RHYTHM_COMPLETE = "RHYTHM_COMPLETE";

		/// <summary>
		/// Sent on the cross-context dispatcher when loading finishes.
		/// </summary>
		public const string RHYTHM_LOAD_COMPLETE = "RHYTHM_LOAD_COMPLETE";

		public const string START_TUTORIAL = "START_TUTORIAL";

		//Communication is two ways, Models and Commands are handled more or less the same
	}
}
