/*
 * Passes the injected plain confirm view to the base mediator's shared registration and listener
 * removal.
 */
namespace VIEW.RENRODEX.Jug.Common
{
    public class ConfirmMediator : ConfirmBaseMediator
    {
        [Inject]
        public ConfirmView view { get; set; }

        public override void OnRegister()
        {
            OnRegister(view);
        }

        public override void OnRemove()
        {
            OnRemove(view);
        }
    }
}
