using UnityEngine;
using System;
using System.Collections.Generic;

namespace VIEW.RENRODEX.Common {
    // This class is here to ensure and present the true stack trace, the shell activities tend to obscure source of the true exception. In the Unity Editor the whole reason for playing is to be exposed to exceptions, therefore
    // in the editor, this debug class lets the actual the stack trace stream through to unity allowing it to be shown.
    // Use in conjunction with regular platform debug output (release) or use the arguments in the ShellCommand class to create helpful exceptions
    public class ShellExceptionForwarder : MonoBehaviour {
        /// <summary>
        /// Static queue shared across scenes, drained one exception per frame.
        /// </summary>
        private static Queue<Exception> exceptions = new Queue<Exception>();
        private static GameObject shellExceptionForwarder;

        public ShellExceptionForwarder() {

        }

        // Persist through loads, so it'll "hang" around for the duration of the app
        private void Awake() {
            // Keeps the forwarder alive across scene loads, so queued exceptions are still
            // re-thrown.
            DontDestroyOnLoad(this);
        }

        // Rethrow the exception on the main thread, wont affect whatever called it, since its in another thread
        private void Update() {
            // Throwing from Update sends the original exception with its stack trace to Unity's
            // log. Only one exception is re-thrown per frame.
            if (exceptions.Count > 0) {
                Exception throwAgain = exceptions.Dequeue();
                throw throwAgain;
            }
        }

        // For usage inside ShellCommand
        public static void Enqueue(Exception e) {
            CheckAndCreateExceptionShellExceptionForwarder();
            exceptions.Enqueue(e);
        }

        // Make sure we have a a valid shell persister
        private static void CheckAndCreateExceptionShellExceptionForwarder() {
            // Lazily creates the single forwarder object on first use.
            if(shellExceptionForwarder == null) {
                shellExceptionForwarder = new GameObject("ShellExceptionForwarder");
                shellExceptionForwarder.AddComponent<ShellExceptionForwarder>();
            }
        }
    }
}
