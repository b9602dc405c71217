namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// One practice word an activity teaches; id is the key into "sheet.practice_words".
    /// </summary>
    public class WordsLearned
    {
        public WordsLearned(string _id)
        {
            id = _id;
        }

        public string id { get; private set; }
        public string learnedWord { get; set; }
        public string nativeWord { get; set; }
        public string imageURL { get; set; }
    }
}
