/*
 * Starts a module by loading the scene of that name additively. It shows the loading screen, drops
 * focus from the current module, and runs the load as a coroutine on the model's root object. When
 * the load completes, it frees the MODULE loading token and dispatches MODULE_LOADED with the
 * scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Common {
    public class StartModuleCommand : strange.extensions.command.impl.EventCommand {
        public static readonly string LOADING_NAME = "Loading Module ";

        [Inject]
        public IVCTModel model { get; set; }
        [Inject]
        public IModuleManagerService moduleManagerService { get; set; }
        [Inject]
        public ILoadingService loadingService { get; set; }

        public override void Execute() {
            string[] args = evt.data as string[];
            if(args == null || args.Length == 0) {
                Debug.LogError("Must provide args to " + GetType());
                return;
            }

            // Accepts 2 to 4 entries: the command name, the module, then an optional background
            // image path and an optional loading hint. For example, three entries set a background
            // URL but no hint.
            if(args.Length < 2 || args.Length > 4) {
                Debug.LogError("Incorrect number of args\nUsage: " + args[0] + " [module] [image path]");
                return;
            }

            string module = args[1];
            string url = null;
            if(args.Length >= 3) {
                url = args[2];
            }
            string hint = null;
            if(args.Length >= 4) {
                hint = args[3];
            }

            // The lowercased module name becomes the loading-screen key, while the scene itself is
            // loaded by its name as given.
            string moduleName = module.ToLower();
            dispatcher.Dispatch(RENRODEXEvent.COMMAND_SHOW_LOADING_SCREEN, new ShowLoadingScreenParams {key = moduleName, backgroundURL = url, loadingHint = hint});
            
            moduleManagerService.LoseFocus();

            // This check runs after the loading screen is shown and focus is lost, so a scene
            // missing from the build gets only the error log and no MODULE_LOADED.
            if(Application.CanStreamedLevelBeLoaded(module)) {
                model.root.StartCoroutine(StartLoadingLevel(module));
            } else {
                Debug.LogError(module + " must be added to list of scenes to build (in build settings).");
            }
        }

        private IEnumerator StartLoadingLevel(string name) {
            AsyncOperation op = SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
            // Yielding the AsyncOperation resumes the coroutine only once the scene has finished
            // loading.
            yield return op; // block until finished

            loadingService.FreeToken(LOADING_TOKENS.MODULE);
            dispatcher.Dispatch(RENRODEXEvent.MODULE_LOADED, name);
        }
    }
}
