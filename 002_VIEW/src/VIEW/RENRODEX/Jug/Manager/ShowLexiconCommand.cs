/*
 * Console command that sets or toggles the lexicon menu and hides the game menu through the
 * cross-context dispatcher. On first use it also picks a starting letter and word: the letter is
 * the first alphabet entry, or the second when the first is "#", and the word is the
 * alphabetically first word stored for that letter.
 */
using System.Collections.Generic;
using UnityEngine;

using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class ShowLexiconCommand : ShellCommand
    {

        private class MyArgs
        {
            [ShellArg(1)]
            public bool show;
        }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher crossDispatcher { get; set; }

        [Inject]
        public IManagerModel model { get; set; }

        // Called when the command is executed
        public override void ShellExec(string[] args)
        {
            try
            {
                MyArgs myArgs = ArgParse<MyArgs>(args);
                model.showLexiconMenu = myArgs.show;
            }
            catch
            {
                // Reached when parsing the bool argument fails, and flips the current visibility
                // instead.
                model.showLexiconMenu = !model.showLexiconMenu;
            }

            // Need to hide the game menu manually because it's in the CROSS_CONTEXT
            crossDispatcher.Dispatch("COMMAND_TOGGLE_GAME_MENU", false);

            // This runs only while no active letter is set, so a letter chosen earlier is kept.
            if(string.IsNullOrEmpty(Globals.Instance.Get<string>("lexicon.active_letter")))
            {
                // bootstrap the first letter
                try
                {
                    // Any failure in this block, such as a missing alphabet or an empty word set,
                    // is swallowed, possibly after the letter has already been stored.
                    string[] alphabet = Globals.Instance.Get<string[]>("lexicon.alphabet");
                    // Example: an alphabet of {"#", "A", ...} picks "A", and the words are then
                    // read under the lowercased key "a".
                    string theLetter = alphabet[0] == "#" ? alphabet[1] : alphabet[0];
                    Globals.Instance.Set("lexicon.active_letter", theLetter);
                    List<string> wordsForLetter = new List<string>(Globals.Instance.Get<Dictionary<string, HashSet<string>>>(
                        "lexicon.words_by_letter")[theLetter.ToLower()]);
                    wordsForLetter.Sort();
                    Globals.Instance.Set("lexicon.active_word", wordsForLetter[0]);
                }
                catch (System.Exception)
                {

                }
            }
        }
    }
}
