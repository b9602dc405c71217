using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// wait_and_press &lt;name&gt;...: for each widget name in turn, waits until the widget is shown
    /// (wait_widget) and presses it (press); the shell is held until the last press.
    /// </summary>
    public class WaitAndPressWidgets : ShellCommand
    {
        private Shell shell;

        public override void ShellExec(string[] args)
        {
            if (args.Length < 2)
            {
                throw new ShellArgException("Usage: " + args[0] + " widget...");
            }

            Retain();
            shell = new Shell();
            shell.dispatcher.AddListener("FINISHED", Continue);
            for (int i = 1; i < args.Length; i++)
            {
                shell.Queue("wait_widget " + args[i]);
                shell.Queue("press " + args[i]);
            }
        }

        private void Continue()
        {
            shell.dispatcher.RemoveListener("FINISHED", Continue);
            Release();
        }
    }
}
