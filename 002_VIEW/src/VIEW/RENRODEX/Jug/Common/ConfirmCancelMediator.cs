/*
 * Passes the injected confirm-cancel view to the base mediator's shared registration and listener
 * removal.
 */
namespace VIEW.RENRODEX.Jug.Common
{
    public class ConfirmCancelMediator : ConfirmBaseMediator
    {
        [Inject]
        public ConfirmCancelView view { get; set; }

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
