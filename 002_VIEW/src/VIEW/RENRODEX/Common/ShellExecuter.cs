using System;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Runs one typed line ("set_var prefs.gender m") through the console: the first word is the
    /// command and the whole line, split on spaces, is its args (the command name at index 0).
    /// Words are never quoted; scripts write '|' where a single arg needs spaces.
    ///
    /// Given a shell, the line counts as that shell's foreground job. A shell command reports its
    /// own job start and finish; for any other kind of command, or an unknown one, the job is
    /// started and finished here, so the shell always moves on to its next line.
    /// </summary>
    public class ShellExecuter
    {
        private static ShellExecuter instance;

        public static ShellExecuter Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ShellExecuter();
                }
                return instance;
            }
        }

        /// <summary>
        /// The console that knows the commands; set by ConsoleService when it is made.
        /// </summary>
        public IConsoleService console { get; set; }

        public void Execute(string line, IShell shell = null)
        {
            string[] args = string.IsNullOrEmpty(line)
                ? new string[0]
                : line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

            bool known = args.Length > 0 && console != null && Array.IndexOf(console.AvailableCommands(), args[0]) >= 0;
            if (args.Length > 0 && console == null)
            {
                Debug.LogError("No console to run: " + line);
            }

            bool jobStarted = false;
            EventCallback onJobStart = evt => jobStarted = true;
            if (shell != null)
            {
                shell.jobs.dispatcher.AddListener(ShellEvent.JOB_START, onJobStart);
            }
            try
            {
                if (args.Length > 0 && console != null)
                {
                    console.Execute(args[0], args, shell);
                }
            }
            finally
            {
                if (shell != null)
                {
                    shell.jobs.dispatcher.RemoveListener(ShellEvent.JOB_START, onJobStart);
                }
            }

            if (shell != null && !jobStarted)
            {
                object job = new object();
                shell.jobs.StartJob(job, true);
                shell.jobs.Finish(job, null, args.Length > 0 && !known);
            }
        }
    }
}
