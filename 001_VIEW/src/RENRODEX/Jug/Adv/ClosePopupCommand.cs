/*
 * Closes the current popup by passing the request to the injected popup manager service.
 */
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class ClosePopupCommand : EventCommand
    {
        [Inject]
        public IPopupManagerService popupManagerService { get; set; }




        public override void Execute()
        {
            popupManagerService.closePopup();
        }
    }

}
