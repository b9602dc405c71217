/*
 * Holds one scheduled beat of a rhythm sequence: the id shown, the subject of the volley it
 * belongs to, its time in the track, whether it opens a volley, and how the player's response was
 * judged.
 */
namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class MomentVO
    {
        public enum Category
        {
            VOCAB,
            SWITCH,
        }

        public enum Status
        {
            UNATTEMPTED,
            CORRECT,
            WRONG,
            SKIPPED
        }

		public MomentVO(string _id, string _subjectId, double _time, Category _category)
        {
            time = _time;
            id = _id;
            subjectId = _subjectId;
            category = _category;
            status = Status.UNATTEMPTED;
        }

        public double time { get; private set; } // seconds into the music track
        public string id { get; set; }
        public string subjectId { get; private set; }
        /// <summary>
        /// Set by SubmitResponseCommand once a press has been judged against this moment. It is
        /// separate from status, which the wrong and skip commands set.
        /// </summary>
        public bool attempted { get; set; }
        public float accuracy { get; set; } // 1 if original press, less if press is delayed
        public Category category { get; private set; }
        public Status status { get; set; }
    }
}
