/*
 * Queues a shell command only when an activity's stars reach a required score. Analytics records a
 * "_passed" or "_failed" label either way. Shell args give the activity id, the score, the command
 * and the label.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class ScoreConditionalRunCommand : ShellCommand
    {
        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService Analytics { get; set; }

        [Inject]
        public IObjectivesModel objectivesModel { get; set; }

        public override void ShellExec(string[] args)
        {
            MyArgs inst = ArgParse<MyArgs>(args);
            // For an unknown activity id, nothing is queued and no analytics event is sent.
            if (objectivesModel.activities.ContainsKey(inst.AdventureID))
            {
                // Stars are compared with >=, so 3 stars against a required 3 passes.
                if (objectivesModel.activities[inst.AdventureID].stars >= inst.RequiredScore)
                {
                    Analytics.LogEvent("MAP", "CONDITIONAL", inst.ChallengeLabel + "_passed", 1, null);
                    // Pipes become spaces, so a single argument "show_popup|Foo" queues
                    // "show_popup Foo".
                    inst.Command = inst.Command.Replace('|', ' ');
                    new Shell().Queue(inst.Command);
                }
                else {
                    Analytics.LogEvent("MAP", "CONDITIONAL", inst.ChallengeLabel + "_failed", 0, null);
                }
            }
        }
        
        public class MyArgs
        {
            [ShellArg(1)]
            public string AdventureID;

            [ShellArg(2)]
            public float RequiredScore;

            [ShellArg(3)]
            public string Command;

            [ShellArg(4)]
            public string ChallengeLabel;
        }
    }
}
