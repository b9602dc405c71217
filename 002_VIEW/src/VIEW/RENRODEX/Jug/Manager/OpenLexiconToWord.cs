/*
 * Console command that opens the lexicon menu at a given word. It stores the word's first letter
 * in upper case and the whole word in lower case in globals, then shows the menu.
 */
using UnityEngine;

using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class OpenLexiconToWord : ShellCommand
    {

        private class MyArgs
        {
            [ShellArg(1)]
            public string word;
        }

        [Inject]
        public IManagerModel model { get; set; }

        // Called when the command is executed
        public override void ShellExec(string[] args)
        {
            MyArgs myArgs = ArgParse<MyArgs>(args);

            // Example: "apple" stores letter 'A' and word "apple"; an empty word throws here,
            // before anything is stored.
            char theLetter = char.ToUpper(myArgs.word[0]);
            Globals.Instance.Set("lexicon.active_letter", theLetter);
            Globals.Instance.Set("lexicon.active_word", myArgs.word.ToLower());
            model.showLexiconMenu = true;
        }
    }
}
