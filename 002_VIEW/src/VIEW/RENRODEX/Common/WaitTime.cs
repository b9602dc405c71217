/*
 * Shell command that pauses for the given number of seconds. It retains itself, waits in a
 * coroutine on the context view's MonoBehaviour, and then releases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;
using strange.extensions.context.api;

namespace VIEW.RENRODEX.Common
{
    public class WaitTime : ShellCommand
    {
        public class MyArgs {
            [ShellArg(1)]
            public float time;
        }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ctx { get; set; }

        public override void ShellExec(string[] args) {
            MyArgs a = ArgParse<MyArgs>(args);
            // Retaining before the coroutine makes ShellCommand skip its own finish when ShellExec
            // returns. The later Release tells the shell the job is done.
            Retain();
            ctx.GetComponent<MonoBehaviour>().StartCoroutine(Wait(a.time));
        }

        IEnumerator Wait(float time) {
            yield return new WaitForSeconds(time);
            Release();
        }
    }
}
