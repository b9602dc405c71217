/*
 * Builds letter indexes of lexicon entry ids from sheet globals. For each key under sheet.lexicon,
 * the entry's id is filed under the first letter of its foreign word (w) and of its native word
 * (nw). Both maps, the two space-split alphabets and the English flag URL are written to lexicon.*
 * globals.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class SetupLexiconCommand : ShellCommand
    {
        public override void ShellExec(string[] args)
        {
            Globals.Instance.Set("lexicon.flag_url", Globals.Instance.Get<string>("sheet.languages.en.flag_url"));

            HashSet<string> keys = Globals.Instance.Get<HashSet<string>>("sheet.lexicon");
            Dictionary<string, HashSet<string>> foreignWordsByLetter = new Dictionary<string, HashSet<string>>();
            Dictionary<string, HashSet<string>> nativeWordsByLetter = new Dictionary<string, HashSet<string>>();

            // Each alphabet is split on single spaces, so a double space produces an empty entry.
            Globals.Instance.Set("lexicon.alphabet", Globals.Instance.Get<string>("sheet.config.lexicon_foreign_alphabet.value").Split(' '));
            Globals.Instance.Set("lexicon.native_alphabet", Globals.Instance.Get<string>("sheet.config.lexicon_native_alphabet.value").Split(' '));

            string prefix = "sheet.lexicon.";
            foreach (string key in keys)
            {
                string lexiconPrefix = prefix + key + ".";
                string id = Globals.Instance.Get<string>(lexiconPrefix + "id");
                string word = Globals.Instance.Get<string>(lexiconPrefix + "w");
                // An entry missing one word is skipped for that map only. An entry with both words
                // lands in both maps.
                if (!string.IsNullOrEmpty(word))
                {
                    string letter = GetFirstNonSymbolCharacter(word);
                    if (!foreignWordsByLetter.ContainsKey(letter))
                    {
                        foreignWordsByLetter.Add(letter, new HashSet<string>());
                    }
                    // The HashSet ignores an id that is added twice under the same letter.
                    foreignWordsByLetter[letter].Add(id);
                }

                word = Globals.Instance.Get<string>(lexiconPrefix + "nw");
                if (!string.IsNullOrEmpty(word))
                {
                    string letter = GetFirstNonSymbolCharacter(word);
                    if (!nativeWordsByLetter.ContainsKey(letter))
                    {
                        nativeWordsByLetter.Add(letter, new HashSet<string>());
                    }
                    nativeWordsByLetter[letter].Add(id);
                }
            }

            Globals.Instance.Set("lexicon.words_by_letter", foreignWordsByLetter);
            Globals.Instance.Set("lexicon.native_words_by_letter", nativeWordsByLetter);
        }

        /// <summary>
        /// Lowercases and decomposes the word, then walks forward to the first letter or digit. A
        /// digit becomes '#', and diacritics are removed from the result. "3-way" gives "#", and
        /// "'apple" stops at 'a'. If no letter or digit is found, the last character examined is
        /// used.
        /// </summary>
        private string GetFirstNonSymbolCharacter(string s)
        {
            int index = 1;
            string word = VIEW.RENRODEX.Common.LanguageService.DecomposeSyllables(s.ToLower());
            char ret = word[0];
            while (!Char.IsLetterOrDigit(ret) && index < s.Length)
            {
                ret = word[index++];
            }
            if (Char.IsDigit(ret))
            {
                ret = '#';
            }
            return VIEW.RENRODEX.Common.LanguageService.RemoveDiacritics(new string(new char[] { ret }));
        }
    }
}
