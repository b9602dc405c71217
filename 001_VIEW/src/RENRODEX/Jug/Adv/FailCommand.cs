/*
 * Shell command that fails the activity: it raises the wrong count up to the number of questions
 * (2 of 5 takes three increments), then dispatches MODEL_ALL_GOALS_COMPLETED.
 */
using VIEW.RENRODEX.Common;
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class FailCommand : ShellCommand
    {
        [Inject]
        public IAdvModel model { get; set; }
        
        
        public override void ShellExec(string[] args)
        {
            while (model.activityState.GetTotalWrong() < model.activityState.GetNumberOfQuestions())
            {
                model.activityState.IncTotalWrong();
            }
            dispatcher.Dispatch("MODEL_ALL_GOALS_COMPLETED");
        }
    }
}
