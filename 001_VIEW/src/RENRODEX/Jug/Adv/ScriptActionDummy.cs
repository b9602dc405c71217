/*
 * Does nothing but complete: it takes no parameters, always validates, and calls Finish directly
 * from Execute, so the completion event is dispatched during DoExecute itself.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
    public class ScriptActionDummy : ScriptActionBase
    {
        /// <summary>
        /// ScriptActionFactory maps the action name "dummy" to this class through this key.
        /// </summary>
        public const string ActionKey = "dummy";

        public ScriptActionDummy(ActorVO actor, ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, 
            ScriptActionParam p4,  ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5)
        {
        }

        // return the type associated with the argument index for this action
        public static new System.Type GetActionParamType(int index)
        {
            return null;
        }

        protected override bool ValidateParams()
        {
            return true;
        }

        protected override bool Execute()
        {
            Finish();

            return true;
        }
    }
}
