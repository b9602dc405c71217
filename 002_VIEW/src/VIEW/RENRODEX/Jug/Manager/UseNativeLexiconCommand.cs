/*
 * Console command that sets or toggles whether the lexicon uses the native language. It then
 * stores in lexicon.flag_url the flag URL for that choice: the English flag by default, or the
 * flag of the native language from prefs.
 */
using UnityEngine;

using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class UseNativeLexiconCommand : ShellCommand
    {

        private class MyArgs
        {
            [ShellArg(1)]
            public bool use_native;
        }

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher crossDispatcher { get; set; }

        [Inject]
        public IManagerModel model { get; set; }

        // Called when the command is executed
        public override void ShellExec(string[] args)
        {
            // A failed parse falls through to the catch, which inverts the stored flag.
            try
            {
                MyArgs myArgs = ArgParse<MyArgs>(args);
                Globals.Instance.Set("lexicon.use_native", myArgs.use_native);
            }
            catch
            {
                // toggle it
                Globals.Instance.Set("lexicon.use_native", !Globals.Instance.Get<bool>("lexicon.use_native"));
            }

            // Update the flag
            string url = Globals.Instance.Get<string>("sheet.languages.en.flag_url");
            // The key is built from the name the language service gives the native language; for
            // example, a name of "de" reads sheet.languages.de.flag_url.
            if (Globals.Instance.Get<bool>("lexicon.use_native"))
            {
                url = Globals.Instance.Get<string>("sheet.languages."
                    + LanguageService.Instance.ConvertSysLanguageToName(Globals.Instance.Get<SystemLanguage>("prefs.nativeLanguage"))
                    + ".flag_url");
            }
            // The URL is written on every run, so lexicon.flag_url follows the current use_native
            // setting.
            Globals.Instance.Set("lexicon.flag_url", url);
        }
    }
}
