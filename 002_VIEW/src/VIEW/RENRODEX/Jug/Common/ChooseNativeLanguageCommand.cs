/*
 * Shell command that sets the native language from its first argument, reports it to analytics,
 * shows a loading screen and applies that language's patches through a private Shell. The command
 * stays retained until Continue runs. Continue runs when the Shell dispatches FINISHED, or at once
 * when there are no patches, and it then hides the loading screen and releases the command.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public class ChooseNativeLanguageCommand : ShellCommand
    {
        [Inject]
        public IGameConfigModel gameModel { get; set; }

        [Inject]
        public IVariationService varService { get; set; }

        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService analyticsA { get; set; }

        // NOTE: This command also applies patches - but has extra logic to set additional information related to patches

        private Shell shell;

        override public void ShellExec(string[] args)
        {
            var myArgs = ArgParse<MyArgs>(args);

            gameModel.nativeLanguage = myArgs.nativeLanguageId;
            
            analyticsA.UpdateUser("LANGUAGE", gameModel.nativeLanguage);

            dispatcher.Dispatch("COMMAND_SHOW_LOADING_SCREEN", new ShowLoadingScreenParams()
            {
                key = "ftm_changing_native_language"
            });

            // Patches are set on the variation service before the list for the same language is
            // fetched.
            varService.SetNativePatches(gameModel.nativeLanguage);

            // Retain keeps the command alive after ShellExec returns until Release in Continue, so
            // the later finish still reaches it.
            Retain();

            shell = new Shell();
            shell.dispatcher.AddListener("FINISHED", Continue);

            List<string> patches = varService.GetNativePatches(gameModel.nativeLanguage);

            foreach (string patchUrl in patches)
            {
                shell.Queue("apply_patch " + patchUrl);
            }
            // A language with no patches queues nothing, so no FINISHED would come.
            if (patches.Count == 0)
            {
                Continue();
            }
        }

        private void Continue()
        {
            // The listener is unhooked first so a later FINISHED cannot run Continue again.
            shell.dispatcher.RemoveListener("FINISHED", Continue);
            dispatcher.Dispatch("COMMAND_HIDE_LOADING_SCREEN", new ShowLoadingScreenParams()
            {
                key = "ftm_changing_native_language"
            });
            Release();
        }

        private class MyArgs
        {
            [ShellArg(1)]
            public string nativeLanguageId;
        }
    }
}
