/*
 * Holds the shared state of one rhythm activity: loaded music and beat text, the playback clock,
 * the current target, sequence generation settings and HUD visibility flags. Most presentation
 * setters dispatch a RhythmModelEvents key so views can update. Setting time also moves the
 * injected background scene camera. The constructor writes some backing fields directly because
 * the dispatcher is not injected yet.
 */
using UnityEngine;
using System.Collections.Generic;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    /// <summary>
    /// String keys the model dispatches, each with no payload, after the matching property is set.
    /// </summary>
    public class RhythmModelEvents
    {
        public const string CURRENT_TARGET_CHANGED = "CURRENT_TARGET_CHANGED";
        public const string MUSIC_CHANGED = "MUSIC_CHANGED";
        public const string BEATS_CHANGED = "BEATS_CHANGED";
        public const string PITCH_CHANGED = "PITCH_CHANGED";
        public const string MUSIC_DUCKING_CHANGED = "MUSIC_DUCKING_CHANGED";
        public const string DIRECTION_MODE_CHANGED = "DIRECTION_MODE_CHANGED";
        public const string PLAYING_CHANGED = "PLAYING_CHANGED";
        public const string PAUSE_CHANGED = "PAUSE_CHANGED";
        public const string SHOW_HEALTH_BAR_CHANGED = "SHOW_HEALTH_BAR_CHANGED";
        public const string SHOW_MULTIPLIER_CHANGED = "SHOW_MULTIPLIER_CHANGED";
        public const string SHOW_SCORE_CHANGED = "SHOW_SCORE_CHANGED";
        public const string SHOW_SUBJECT_CHANGED = "SHOW_SUBJECT_CHANGED";
    }

    public class RhythmModel : IRhythmModel
    {
		[Inject]
        public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }


        [Inject]
        public IBackgroundSceneModel backgoundScene { get; set; }

        public RhythmModel()
        {
            moduleName = "Rhythm";
            // In seconds, like MomentVO.time. SubmitResponseCommand's accuracy falls to 0 at half
            // of it, which is 0.175 s from the beat.
            hitWindow = 0.350;
            _duckMusic = false;
            _reverseMode = false;
            straightTextMode = false;
            duckMusicVolume = 0.75f;
            maxMusicVolume = 1;

            // With the default of 10, each volley spans 11 beats: one SWITCH beat for the subject,
            // then 10 VOCAB guesses.
            vocabVolleyCount = 10;
            vocabTrainingCount = 3;
            // Half of each volley's guesses repeat the subject; the rest are other ids.
            vocabSubjectPercent = .5f;
            // Seconds of stream on screen. SetupSequenceCommand sets startTime below 0 when the
            // first beat lies within half of this from the track start.
            streamVisibleWindow = 4;
            // Because this is a set, an id added twice yields one training volley and one entry in
            // the subject pool.
            ids = new HashSet<string>();

            precacheObjectCount = 10;
            precacheSubjectCount = 2;

            _pitch = 1;

            tempoHintDistance = 1;

            pauseRamp = 0.5f;
        }

        public string moduleName { get; set; }

        public string activity { get; set; }

        public string label { get; set; }

        public HashSet<string> ids { get; private set; }

        private AudioClip _music;
        public AudioClip music
        {
            get { return _music; }
            set
            {
                // MUSIC_CHANGED is dispatched on every assignment, even when the value is
                // unchanged or null.
                _music = value;
                dispatcher.Dispatch(RhythmModelEvents.MUSIC_CHANGED);
            }
        }

        private string _beats;
        public string beats
        {
            get { return _beats; }
            set
            {
                _beats = value;
                dispatcher.Dispatch(RhythmModelEvents.BEATS_CHANGED);
            }
        }

        /// <summary>
        /// SetupSequenceCommand fills these from the first and last loaded beats, after lipSync has
        /// been added.
        /// </summary>
        public float firstBeatTime { get; set; }
        public float lastBeatTime { get; set; }
        /// <summary>
        /// Seconds added to every beat time as beats load, so a positive value shifts all moments
        /// later.
        /// </summary>
        public float lipSync { get; set; }
        private bool _playing;
        public bool playing
        {
            get { return _playing; }
            set
            {
                // PLAYING_CHANGED fires only on a real change, so setting true twice notifies
                // once.
                if (_playing != value)
                {
                    _playing = value;
                    dispatcher.Dispatch(RhythmModelEvents.PLAYING_CHANGED);
                }
            }
        }

        /// <summary>
        /// This backing field is public, and assigning it directly skips PITCH_CHANGED.
        /// </summary>
        public float _pitch;
        public float pitch
        {
            get { return _pitch; }
            set
            {
                _pitch = value;
                dispatcher.Dispatch(RhythmModelEvents.PITCH_CHANGED);
            }
        }

        private double _time;
        public double time
        {
            get { return _time; }
            set
            {
                _time = value;
                // Moves the background camera to the clock's fraction of the last beat time; for
                // example, 30 s with a last beat at 120 s gives 0.25. This needs backgoundScene
                // injected and lastBeatTime set.
                backgoundScene.camPosition = (float)(_time/lastBeatTime);
            }
        }

        /// <summary>
        /// SetupSequenceCommand sets startTime below 0 only when the first beat is near the track
        /// start.
        /// </summary>
        public double startTime { get; set; }
        public double resumeTime { get; set; }
        public double hitWindow { get; set; }

        private string _currentTargetId;
        public string currentTargetId
        {
            get { return _currentTargetId; }
            set
            {
                // SubmitResponseCommand uses this id as the subject when recording results.
                _currentTargetId = value;
                dispatcher.Dispatch(RhythmModelEvents.CURRENT_TARGET_CHANGED);
            }
        }

        /// <summary>
        /// As with _pitch, assigning this field directly skips its event.
        /// </summary>
        public bool _duckMusic;
        public bool duckMusic
        {
            get { return _duckMusic; }
            set
            {
                _duckMusic = value;
                dispatcher.Dispatch(RhythmModelEvents.MUSIC_DUCKING_CHANGED);
            }
        }

        public float duckMusicVolume { get; set; }
        
        public bool _reverseMode;
        public bool reverseMode
        {
            get { return _reverseMode; }
            set
            {
                _reverseMode = value;
                dispatcher.Dispatch(RhythmModelEvents.DIRECTION_MODE_CHANGED);
            }
        }

        public bool tutorial { get; set; }
        public bool tutorialForce { get; set; }
        public bool tutorialCompleted { get; set; }
        public bool afterFirstVolley { get; set; }
        public bool failed { get; set; }
        public bool straightTextMode { get; set; }
        public bool straightImageMode { get; set; }
        public float maxMusicVolume { get; set; }
        public int vocabVolleyCount { get; set; }
        public int vocabTrainingCount { get; set; }
        public float vocabSubjectPercent { get; set; }
        public bool extendFinalVolley { get; set; }
        /// <summary>
        /// When true, volley subjects cycle through the ids in order instead of being dealt from
        /// shuffled sets.
        /// </summary>
        public bool roundRobinVolleys { get; set; }
        /// <summary>
        /// When empty or null, the setup uses an unseeded Random. Otherwise it must parse as an
        /// Int32, and a Random seeded from it repeats its draws.
        /// </summary>
        public string seed { get; set; }
        public float streamVisibleWindow { get; set; }

        public RhythmActivitiesJSON settings { get; set; }

        /// <summary>
        /// precache this number of objects for each type
        /// </summary>
        public int precacheObjectCount { get; set; }

        /// <summary>
        /// precache this number of subjects for each type
        /// </summary>
        public int precacheSubjectCount { get; set; }

        /// <summary>
        /// Distance passed to ISequenceModel.GetNearest when choosing the moment for a tempo hint
        /// after a press.
        /// </summary>
        public float tempoHintDistance { get; set; }

        bool _pause;
        public bool pause
        {
            get { return _pause;  }
            set
            {
                // PAUSE_CHANGED is dispatched on every assignment, unlike playing.
                _pause = value;
                dispatcher.Dispatch(RhythmModelEvents.PAUSE_CHANGED);
            }
        }

        public float pauseRamp { get; set; }

        #region IRhythmModel
        /// <summary>
        /// Each show flag dispatches its own event on every assignment, changed or not.
        /// </summary>
        bool _showHealthBar;
        public bool showHealthBar
        {
            get { return _showHealthBar; }
            set
            {
                _showHealthBar = value;
                dispatcher.Dispatch(RhythmModelEvents.SHOW_HEALTH_BAR_CHANGED);
            }
        }

        bool _showMultplier;
        public bool showMultplier
        {
            get { return _showMultplier; }
            set
            {
                _showMultplier = value;
                dispatcher.Dispatch(RhythmModelEvents.SHOW_MULTIPLIER_CHANGED);
            }
        }

        bool _showScore;
        public bool showScore
        {
            get { return _showScore; }
            set
            {
                _showScore = value;
                dispatcher.Dispatch(RhythmModelEvents.SHOW_SCORE_CHANGED);
            }
        }

        bool _showSubject;
        public bool showSubject
        {
            get { return _showSubject; }
            set
            {
                _showSubject = value;
                dispatcher.Dispatch(RhythmModelEvents.SHOW_SUBJECT_CHANGED);
            }
        }
        #endregion
    }
}
