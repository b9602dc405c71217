/*
 * Builds the moment sequence for a rhythm run from the model's ids and beat text. Execute seeds
 * the Random, parses beat times and picks one subject per volley. It then lays volleys onto
 * consecutive beats: first one training volley per id repeating that id, then main volleys mixing
 * the subject with other ids. Each volley's first beat becomes a SWITCH moment and the rest VOCAB
 * moments, which are also registered as possible results. Finally it records the first and last
 * beat times and dispatches MODEL_SEQUENCE_SETUP_COMPLETE.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class SetupSequenceCommand : EventCommand
	{
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public IRhythmModel model { get; set; }

        [Inject]
        public ISequenceModel sequence { get; set; }

        [Inject]
        public IScoreModel score { get; set; }

        private System.Random rand;
        private string[] subjects;
        private float[] beats;
        private List<string> options = new List<string>();

        public override void Execute()
        {
            if (string.IsNullOrEmpty(model.seed))
            {
                rand = new System.Random();
            }
            else
            {
                // Convert.ToInt32 throws on a non-numeric seed. A numeric one repeats every rand
                // draw between runs with the same ids in the same order.
                rand = new System.Random(Convert.ToInt32(model.seed));
            }

            // Copies the id set into an indexable list. Its order fixes which id gets each
            // training volley and which id comes last.
            options = new List<string>(model.ids);
            // Order matters: ChooseSubjects sizes the volley count from beats.Length, and
            // CreateSequence needs both beats and subjects.
            LoadBeats();
            subjects = ChooseSubjects();
            CreateSequence();

            if (beats.Length > 0)
            {
                model.lastBeatTime = beats[beats.Length-1];
                model.firstBeatTime = beats[0];
                // For example, a first beat at 1.0 s with a 4 s window gives -1.0, so play starts
                // 1 s before the track. A first beat at 3.0 s gives 1.0, and startTime is left as
                // it was.
                double startWindow = model.firstBeatTime - model.streamVisibleWindow / 2;
                if (startWindow < 0)
                {
                    model.startTime = startWindow;
                }
            }

            dispatcher.Dispatch("MODEL_SEQUENCE_SETUP_COMPLETE");
        }

        private void CreateSequence()
        {
            // This is the next free beat. It advances by each volley's planned length, and
            // AddVolley drops entries past the last beat.
            int index = 0;

            // training
            if (model.vocabTrainingCount > 0)
            {
                for (int i = 0; i < options.Count; i++)
                {
                    // Each training volley holds vocabTrainingCount + 1 copies of one id, e.g. 4
                    // beats for a count of 3.
                    var volley = CreateTrainingVolley(options[i], model.vocabTrainingCount + 1);
                    AddVolley(volley, index, options[i]);
                    index += volley.Count;
                }
            }

            for (int i = 0; i < subjects.Length; i++)
            {
                int size = model.vocabVolleyCount + 1;
                // The last volley takes all remaining beats, and any earlier volley that would
                // overrun is cut to what is left.
                if (index + size > beats.Length || i == subjects.Length - 1)
                {
                    size = beats.Length - index;
                }
                var volley = CreateVolley(subjects[i], size);
                AddVolley(volley, index, subjects[i]);
                index += volley.Count;
            }
        }

        private string[] ChooseSubjects()
        {
            // Computes the number of main volleys from the beats left after the training volleys.
            int alreadyUsedIndexes;
            if (model.vocabTrainingCount > 0)
            {
                alreadyUsedIndexes = options.Count * (model.vocabTrainingCount + 1);
            }
            else
            {
                alreadyUsedIndexes = 0;
            }

            int remainingBeats = beats.Length - alreadyUsedIndexes;
            int volleySize = model.vocabVolleyCount + 1;

            int volleyCount;
            // For example, with 38 beats left and volleys of 11, floor division gives 3 volleys,
            // the last stretched to 16 beats. Rounding up gives 4, the last holding 5.
            if (model.extendFinalVolley)
            {
                volleyCount = remainingBeats / volleySize;
            }
            else
            {
                volleyCount = (remainingBeats + volleySize - 1)/ volleySize;
            }

            if (model.roundRobinVolleys)
            {
                return ChooseRoundRobinSubjects(volleyCount);
            }

            // Subjects are dealt from shuffled sets that cover every id. When a set runs out, a
            // new one is drawn whose first id differs from the subject just used, so no subject
            // appears twice in a row. The first set avoids the last training id, which belongs to
            // the volley just before it.
            string[] sequence = new string[volleyCount];
            List<string> set = null;
            for (int i = 0; i < sequence.Length; i++)
            {
                if (set == null || set.Count == 0)
                {
                    if (i == 0)
                    {
                        string avoidRepeatSubject = model.vocabTrainingCount > 0 ? options[options.Count - 1] : null;
                        set = GetVolleySet(options.Count, avoidRepeatSubject);
                    }
                    else
                    {
                        set = GetVolleySet(options.Count, sequence[i-1]);
                    }
                }
                
                sequence[i] = set[0];
                set.RemoveAt(0);
            }
            return sequence;
        }

        /// <summary>
        /// Cycles through the options in list order; for example, ids A, B, C and 5 volleys give A,
        /// B, C, A, B.
        /// </summary>
        private string[] ChooseRoundRobinSubjects(int count)
        {
            string[] subjects = new string[count];
            int index = 0;
            int optionIndex = 0;
            while (index < subjects.Length)
            {
                subjects[index] = options[optionIndex];
                index++;
                optionIndex = (optionIndex + 1) % options.Count;
            }

            return subjects;
        }

        /// <summary>
        /// When previous is given, this first picks an id other than previous, with
        /// randomAfterIndex counting the non-previous ids to pass over. For example, with A, B, C,
        /// D and previous B, a draw of 0 stops at A, and a draw of 1 steps over B and stops at C.
        /// That id is removed, then up to count more are drawn from what remains.
        /// </summary>
        private List<string> GetVolleySet(int count, string previous)
        {
            List<string> set = new List<string>();
            List<string> cache = new List<string>(options);
            if (previous != null)
            {
                int randomAfterIndex = rand.Next(Math.Max(cache.Count - 2, 0));
                int i = 0;
                while (i < cache.Count && (cache[i] == previous || randomAfterIndex > 0))
                {
                    i++;
                    if (i < cache.Count && cache[i] != previous)
                  	{
                        randomAfterIndex--;
                    }
                }
                
                // With a single id, every entry equals previous and the search runs off the end.
                // The loop below then still adds that one id.
                if (i < cache.Count)
                {
                    set.Add(cache[i]);
                    cache.RemoveAt(i);
                }
                else
				{
                    Debug.LogError("Failed to avoid the same subject multiple times in a row, sorry. Do you only have 1 word/id this round?");
                }
            }

            // The draw count is capped by the ids left, so a set holds each id at most once.
            for (int i = count < cache.Count ? count : cache.Count; i > 0; i--)
            {
                int index = rand.Next(cache.Count - 1);
                set.Add(cache[index]);
                cache.RemoveAt(index);
            }

            return set;
        }

        /// <summary>
        /// Builds the subject plus size - 1 guesses. A size of 0 or less gives an empty volley, and
        /// 1 gives just the subject.
        /// </summary>
        private List<string> CreateVolley(string subject, int size)
        {
            List<string> cache = new List<string>(this.options);
            cache.Remove(subject);

            List<string> volley = new List<string>();
            if (size <= 0)
            {
                return volley;
            }

            volley.Add(subject);

            if (size == 1)
            {
                return volley;
            }

            // This local array shadows the options field, which is why the cache above copies
            // this.options.
            string[] options = new string[size - 1];

            // pick the guesses
            for (int i = 0; i < options.Length; i++)
            {
                // The first ceil(vocabSubjectPercent × guesses) slots get the subject; e.g. 10
                // guesses at 0.5 give 5, and at 0.55 give 6. The rest are other ids drawn at
                // random, which may repeat, or the subject again when no other id exists.
                if (i < model.vocabSubjectPercent * options.Length || cache.Count == 0)
                {
                    options[i] = subject;
                }
                else
                {
                    int index = rand.Next(cache.Count);
                    options[i] = cache[index];
                }
            }

            // shuffle the guesses
            for (int i = 0; i < options.Length; i++)
            {
                // Fisher-Yates: j is drawn from i to the end, which spreads the subject's copies
                // through the volley.
                int j = rand.Next(options.Length - i) + i;
                var tmp = options[i];
                options[i] = options[j];
                options[j] = tmp;
            }

            // add to our volley
            volley.AddRange(options);
            return volley;
        }

        private List<string> CreateTrainingVolley(string subject, int size)
        {
            List<string> volley = new List<string>();

            for (int i = 0; i < size; i++)
            {
                volley.Add(subject);
            }

            return volley;
        }

        /// <summary>
        /// Places the volley on consecutive beats from index, and every moment keeps the volley's
        /// subject as its subjectId.
        /// </summary>
        private void AddVolley(List<string> volley, int index, string subject)
        {
            for (int j = 0; j < volley.Count && index < beats.Length; j++, index++)
            {
                float time = beats[index];
                string id = volley[j];

                MomentVO.Category category;
                if (j == 0)
                {
                    category = MomentVO.Category.SWITCH;
                }
                else
                {
                    category = MomentVO.Category.VOCAB;
                }

                AddToSequence(id, subject, time, category);
            }
        }

        private void LoadBeats()
        {
            if (string.IsNullOrEmpty(model.beats))
            {
                beats = new float[0];
                Debug.LogError("No beats file loaded");
                return;
            }

            // A null separator splits on any whitespace, so space- or newline-separated times both
            // work and blank lines are dropped.
            string[] lines = model.beats.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

            beats = new float[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                // Invariant culture reads a dot as the decimal point in any locale, and a value
                // that fails to parse stays 0. For example, "1.5" with lipSync 0.1 gives 1.6.
                float.TryParse(lines[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out beats[i]);
                beats[i] += model.lipSync;

                // Out-of-order times are only logged and kept as they are.
                if (i != 0 && beats[i] <= beats[i - 1])
                {
                    Debug.LogError("Out of order beat markers: " + beats[i - 1] + " " + beats[i]);
                }
            }
        }

        private void AddToSequence(string id, string subjectId, double time, MomentVO.Category category)
        {
            sequence.Add(id, subjectId, time, category);
            // Only VOCAB moments count as possible answers; the SWITCH beat that opens each volley
            // does not.
            if (category == MomentVO.Category.VOCAB)
            {
                score.results.AddPossible(id, subjectId);
            }
        }
	}
}
