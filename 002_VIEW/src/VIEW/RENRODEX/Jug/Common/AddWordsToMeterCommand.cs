using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using System.Linq;
using System;
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Shell command that counts words by their root form in the persisted "progress.words.dict". A
    /// root's first appearance also announces it on the cross-context dispatcher.
    /// </summary>
    public class AddWordsToMeterCommand : ShellCommand
    {
        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher crossDispatcher { get; set; }

        [Inject]
        public IObjectivesModel objectives { get; set; }

        override public void ShellExec(string[] args)
        {
            //As the word meter now dynamically adjust its size to fit all types of words (as long as they are in the right dataset)
            //we can now pump any combination of words into it as long as its format is "add_words_to_meter word1 word2 word3" etc
            //e.g. add_words_to_meter seenWord correctWord correctWord("correct" and "correctWord" are the same root)
            PersistenceShim.Instance.Persist("progress.words.dict", null, false);
            Dictionary<string, int> dict = Globals.Instance.Get<Dictionary<string, int>>("progress.words.dict");

            // Starts at 1 because args[0] is the command name.
            for (int i = 1; i < args.Length; i++)
            {
                string cleanWord = this.CleanString(args[i]);
                if (!string.IsNullOrEmpty(cleanWord))
                {
                    string rootWord = this.GetRootWord(cleanWord);
                    if (!string.IsNullOrEmpty(rootWord))
                    {
                        // Repeats only raise the count; ADD_WORD_TO_LIST fires once per root.
                        if (dict.ContainsKey(rootWord)) { dict[rootWord]++; }
                        else
                        {
                            dict.Add(rootWord, 1);
                            this.crossDispatcher.Dispatch("ADD_WORD_TO_LIST", rootWord);
                        }
                    }
                }
            }

            Globals.Instance.Set("progress.words.dict", dict);
        }

        string[] SplitWords(string phrase)
        {
            return CleanString(phrase).Split(' ');
        }

        /// <summary>
        /// Trims and drops punctuation but keeps apostrophes, so "don't!" becomes "don't".
        /// </summary>
        private string CleanString(string toClean)
        {
            string newPhrase = toClean.Trim();
            return new string(newPhrase.ToCharArray().Where(c => !Char.IsPunctuation(c) || c == '\'').ToArray());
        }

        /// <summary>
        /// Looks the word up in lower case. It returns null and logs a warning for unknown words,
        /// and the caller skips those.
        /// </summary>
        private string GetRootWord(string word)
        {
            if (objectives.wordMeterWords.ContainsKey(word.ToLower()))
            {
                return objectives.wordMeterWords[word.ToLower()];
            }
            Debug.LogWarning(string.Concat(new string[]{
			word,
			" not contained in the word data"
		}));
            return null;
        }
    }
}
