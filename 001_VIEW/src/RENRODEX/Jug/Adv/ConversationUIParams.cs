/*
 * Holds the settings for one conversation UI screen: its mode, the question and instruction
 * content, correct and incorrect answers, sorting and word-scramble data, the speaker, and the
 * shuffle flag with its random seed.
 */
using VIEW.RENRODEX.Jug.Common;
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class ConversationUIParams
    {
        public ConversationUIMode mode;
        public ScriptContentVO question;
        public ScriptContentVO instructions;
        public ScriptContentVO wordScrambleCorrectAnswer;
        public Dictionary<string, List<ScriptContentVO>> sortingAnswers;
        public List<ScriptContentVO> correctAnswers;
        public List<ScriptContentVO> incorrectAnswers;
        public int inputIndex;
        public int inputCount;
        public string conversationHistory;
        public ActorVO speaker;
        public bool playerIsMale;
        public bool shuffle;
        public string wordScramblePreviousAnswerIndices;
        public int randomSeed;
    }
}
