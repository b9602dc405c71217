/*
 * Hands the injected choice window view to the shared confirm-dialog registration and listener
 * removal in the base mediator.
 */
namespace VIEW.RENRODEX.Jug.Common
{
    public class ChoiceWindowMediator : ConfirmBaseMediator
    {
        [Inject]
        public ChoiceWindowView view { get; set; }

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
