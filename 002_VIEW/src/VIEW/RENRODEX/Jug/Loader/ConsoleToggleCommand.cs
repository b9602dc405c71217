/*
 * Flips the loader model's showConsole flag when QA tools are allowed; otherwise it forces the
 * flag off, so the console cannot be opened without QA tools.
 */
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader {
    public class ConsoleToggleCommand : EventCommand {
        [Inject]
        public ILoaderModel model { get; set; }

        [Inject]
        public IQAModel qaModel { get; set; }
        public override void Execute () {
            if (qaModel.allowQATools) {
                model.showConsole = !model.showConsole;
            } else {
                model.showConsole = false;
            }
        }
    }
}
