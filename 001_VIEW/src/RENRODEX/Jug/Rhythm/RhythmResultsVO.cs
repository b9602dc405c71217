/*
 * Collects the outcome of one rhythm run: totals, a chronological history of every judged guess,
 * per-id tallies of hits, misses, skips and possible answers, and frame-hitch statistics.
 * AddPossible is called as each VOCAB moment is scheduled and Add as each response is judged, so
 * possible counts exist before play.
 */
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class RhythmResultsVO
    {
        public bool earlyExit;
        public bool victory;

        public long score;
        public int stars;

        public int correct;
        public int strikes;
        public int misses;
        public int skips;

        public Dictionary<string, RhythmVocabResultVO> individualResults;
        public List<RhythmGuessVO> history;

        public float worstJank;
        public int jankFrames;

        public RhythmResultsVO()
        {
            individualResults = new Dictionary<string, RhythmVocabResultVO>();
            history = new List<RhythmGuessVO>();
        }

        /// <summary>
        /// Every guess goes into history and into the tally for id, which is created on first use.
        /// Any guess value outside the four cases below is kept in history but counted nowhere.
        /// </summary>
        public void Add(double time, string id, string subject, RhythmVocabGuess guess)
        {
            RhythmGuessVO guessVO = new RhythmGuessVO()
            {
                time = time,
                id = id,
                guess = guess
            };
            history.Add(guessVO);

            if (!individualResults.ContainsKey(id))
            {
                individualResults.Add(id, new RhythmVocabResultVO() { id = id });
            }
            var result = individualResults[id];
            result.guesses.Add(guessVO);

            switch (guess)
            {
                case RhythmVocabGuess.CORRECT:
                    result.correct++;
                    break;
                // A wrong hit links two entries. For example, with id "dog" shown while "cat" is
                // the subject, dog records a mistake on cat, and cat records dog as a mistake made
                // while it was the subject.
                case RhythmVocabGuess.HIT_INCORRECT:
                    result.incorrectHit++;

                    if (!individualResults.ContainsKey(subject))
                    {
                        individualResults.Add(subject, new RhythmVocabResultVO() { id = subject });
                    }
                    var subjectResult = individualResults[subject];
                    result.MistakeOnOtherSubject(subject);
                    subjectResult.MistakeWhileSubject(id);
                    break;
                case RhythmVocabGuess.MISSED_CORRECT:
                    result.missed++;
                    break;
                case RhythmVocabGuess.SKIPPED_CORRECT:
                    result.skipped++;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Matching the subject adds a correct possibility and anything else an incorrect one,
        /// creating the entry if new.
        /// </summary>
        public void AddPossible(string id, string subject)
        {
            if (!individualResults.ContainsKey(id))
            {
                individualResults.Add(id, new RhythmVocabResultVO() { id = id });
            }
            var result = individualResults[id];

            if (id == subject)
            {
                result.correctPossible++;
            }
            else
            {
                result.incorrectPossible++;
            }
        }

        /// <summary>
        /// Every call counts as a jank frame, so the caller decides which deltas qualify. worstJank
        /// keeps the largest delta seen.
        /// </summary>
        public void Jank(float delta)
        {
            if (delta > worstJank)
            {
                worstJank = delta;
            }
            jankFrames++;
        }
    }
}
