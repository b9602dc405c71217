using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Tutorial;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// wait_widget &lt;name&gt;: holds the shell until a widget of that name is registered with the
    /// widget service and shown, checking every tenth of a second.
    /// </summary>
    public class WaitWidget : ShellCommand
    {
        private const double INTERVAL = 0.1;

        [Inject]
        public IWidgetService widgetService { get; set; }

        [Inject]
        public IEventTimerService eventTimerService { get; set; }

        private string widgetName;

        public class MyArgs
        {
            [ShellArg(1)]
            public string name = null;
        }

        public override void ShellExec(string[] args)
        {
            widgetName = ArgParse<MyArgs>(args).name;
            if (IsShown())
            {
                return;
            }
            Retain();
            eventTimerService.Add(Check, INTERVAL);
        }

        private bool IsShown()
        {
            if (!widgetService.Contains(widgetName))
            {
                return false;
            }
            UIWidget widget = widgetService.Get(widgetName);
            return widget != null && widget.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// A widget that appears while the shell waits is taken from the next check on: the
        /// scripts of a button shown this frame (its command view) start on the next one.
        /// </summary>
        private void Check()
        {
            if (IsShown() && seen)
            {
                eventTimerService.Remove(Check);
                Release();
            }
            seen = IsShown();
        }

        private bool seen;
    }
}
