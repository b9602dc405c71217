/*
 * Quits the adventure without saving and reports the quit to analytics as an exception event.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Quest;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class DieCommand : EventCommand
    {

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher crossDispatcher { get; set; }

        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public IConsoleRegisterService consoleRegisterService { get; set; }

        [Inject]
        public VIEW.RENRODEX.Jug.Common.IExpressionEngine ee { get; set; }

        public override void Execute()
        {
            // Cleared before COMMAND_QUIT is dispatched, so saving is already off when the quit is
            // handled.
            model.saveOnExit = false;
            dispatcher.Dispatch("COMMAND_QUIT");

            // The analytics value is the load error when one was recorded, and the module name
            // otherwise.
            string quitState = !string.IsNullOrEmpty(model.loadError)? model.loadError : model.moduleName;

            dispatcher.Dispatch("COMMAND_ANALYTICS", new AnalyticsParams
            {
                type = AnalyticsEventType.EXCEPTION,
                strValue = quitState
            });
        }
    }
}
