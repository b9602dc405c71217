/*
 * Holds the rhythm game's running score state and the per-vocab result records. Changing score,
 * combo, strikes, misses, skips, health or damage through their setters dispatches the matching
 * ScoreEvent name on the injected dispatcher, which is how listeners learn of changes; the tuning
 * values and correct are plain properties with no event.
 */
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    /// <summary>
    /// Per-vocab tally: counts of chances and outcomes, plus the raw guesses and two mistake maps
    /// keyed by the other vocab id involved.
    /// </summary>
    public class RhythmVocabResultVO
    {
        public string id;
        public int correctPossible;
        public int correct;
        public int skipped;
        public int missed;
        public int incorrectPossible;
        public int incorrectHit;

        public Dictionary<string, int> wrongGuessForThisSubject;
        public Dictionary<string, int> guessedThisForWrongSubject;
        public List<RhythmGuessVO> guesses;

        /// <summary>
        /// The maps and list are created here, so callers can add entries to them straight away.
        /// </summary>
        public RhythmVocabResultVO()
        {
            wrongGuessForThisSubject = new Dictionary<string, int>();
            guessedThisForWrongSubject = new Dictionary<string, int>();
            guesses = new List<RhythmGuessVO>();
        }

        /// <summary>
        /// Counts how often the given wrong answer was chosen while this vocab was the subject; the
        /// first mistake for a key adds it at 0 and then raises it to 1.
        /// </summary>
        public void MistakeWhileSubject(string mistake)
        {
            if (!wrongGuessForThisSubject.ContainsKey(mistake))
            {
                wrongGuessForThisSubject.Add(mistake, 0);
            }
            wrongGuessForThisSubject[mistake]++;
        }

        /// <summary>
        /// Mirror of MistakeWhileSubject: counts how often this vocab was guessed while the given
        /// other subject was shown.
        /// </summary>
        public void MistakeOnOtherSubject(string subject)
        {
            if (!guessedThisForWrongSubject.ContainsKey(subject))
            {
                guessedThisForWrongSubject.Add(subject, 0);
            }
            guessedThisForWrongSubject[subject]++;
        }
    }

    public class RhythmGuessVO
    {
        public double time;
        public string id;
        public RhythmVocabGuess guess;
    }

    /// <summary>
    /// Event names dispatched by the ScoreModel setters, each carrying no payload.
    /// </summary>
    public class ScoreEvent
    {
        public const string SCORE_CHANGED = "SCORE_CHANGED";
        public const string STRIKES_CHANGED = "STRIKES_CHANGED";
        public const string COMBOS_CHANGED = "COMBOS_CHANGED";
        public const string MISSES_CHANGED = "MISSES_CHANGED";
        public const string SKIPS_CHANGED = "SKIPS_CHANGED";
        public const string HEALTH_CHANGED = "HEALTH_CHANGED";
        public const string DAMAGE_CHANGED = "DAMAGE_CHANGED";
    }

    public class ScoreModel : IScoreModel
    {
        [Inject]
        public IEventDispatcher dispatcher{ get; set; }

        private long _score;

        public long score
        {
            get
            {

                return _score;
            }
            set
            {
                // Each assignment dispatches, even when the value is unchanged.
                _score = value;
                dispatcher.Dispatch(ScoreEvent.SCORE_CHANGED);
            }
        }

        public int[] stars { get; set; }

        private int _combo;
        private int _strikes;
        private int _misses;

        private int _skips;

        private int _health;
        private int _damage;

        /// <summary>
        /// The constructor writes _health and _combo directly rather than through the setters
        /// because the dispatcher is not injected yet. Defaults: health starts at 5, combo runs
        /// from 1 to 4 and starts at 1, a skip or miss costs 1 damage and a wrong answer 2, each
        /// costs 1 combo step, points range 5 to 10, and 10 consecutive correct answers are the
        /// upgrade step. healthPerCorrect keeps its default of 0.
        /// </summary>
        public ScoreModel()
        {
            maxHealth = 5;
            _health = maxHealth;

            maxCombo = 4;
            minCombo = 1;
            _combo = minCombo;

            damagePerSkip = 1;
            damagePerMiss = 1;
            damagePerWrong = 2;
            comboLossPerSkip = 1;
            comboLossPerMiss = 1;
            comboLossPerWrong = 1;

            maxPoints = 10;
            minPoints = 5;

            consecutiveUpgrade = 10;

            // A single star slot.
            stars = new int[1];
            results = new RhythmResultsVO();
        }

        public int combo
        {
            get
            {

                return _combo;
            }
            set
            {
                _combo = value;
                dispatcher.Dispatch(ScoreEvent.COMBOS_CHANGED);
            }
        }

        public int strikes
        {
            get
            {

                return _strikes;
            }
            set
            {
                _strikes = value;
                dispatcher.Dispatch(ScoreEvent.STRIKES_CHANGED);
            }
        }

        public int misses
        {
            get
            {
                return _misses;
            }

            set
            {
                _misses = value;
                dispatcher.Dispatch(ScoreEvent.MISSES_CHANGED);
            }
        }

        public int skips
        {
            get
            {
                return _skips;
            }

            set
            {
                _skips = value;
                dispatcher.Dispatch(ScoreEvent.SKIPS_CHANGED);
            }
        }

        public int health
        {
            get
            {
                return _health;
            }

            set
            {
                _health = value;
                dispatcher.Dispatch(ScoreEvent.HEALTH_CHANGED);
            }
        }

        public int damage
        {
            get
            {
                return _damage;
            }

            set
            {
                _damage = value;
                dispatcher.Dispatch(ScoreEvent.DAMAGE_CHANGED);
            }
        }

        /// <summary>
        /// Setting correct dispatches nothing, unlike the counters above.
        /// </summary>
        public int correct { get; set; }

        public int maxHealth { get; set; }

        public int maxCombo { get; set; }

        public int minCombo { get; set; }

        public int healthPerCorrect { get; set; }

        public int damagePerSkip { get; set; }

        public int damagePerMiss { get; set; }

        public int damagePerWrong { get; set; }

        public int comboLossPerSkip { get; set; }

        public int comboLossPerMiss { get; set; }

        public int comboLossPerWrong { get; set; }

        public int maxPoints { get; set; }

        public int minPoints { get; set; }

        public int consecutiveCorrect { get; set; }

        public int consecutiveUpgrade { get; set; }

        public bool godMode { get; set; }

        public RhythmResultsVO results { get; set; }

        /// <summary>
        /// Skips and damage do not count here: only a miss, a correct answer or a strike marks play
        /// as started.
        /// </summary>
        public bool PlayStarted()
        {
            return misses != 0 || correct != 0 || strikes != 0;
        }
    }
}
