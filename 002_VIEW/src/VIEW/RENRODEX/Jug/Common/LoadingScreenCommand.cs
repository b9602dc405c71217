/*
 * Shows or hides the loading screen depending on a boolean shell argument.
 */
using strange.extensions.command.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public class LoadingScreenCommand : ShellCommand
    {
        [Inject]
        public ILoadingService loadingService {get;set;}

        public class MyArgs
        {
            /// <summary>
            /// show defaults to false, so unless ArgParse sets it to true, the else branch hides
            /// the screen.
            /// </summary>
            [ShellArgAttribute(1)]
            public bool show;
        }

        public override void ShellExec(string[] args)
        {
            MyArgs myargs = ArgParse<MyArgs>(args);

            if (myargs.show)
            {
                loadingService.Show();
            }
            else
            {
                loadingService.Hide();
            }
        }
    }
}
