using strange.extensions.dispatcher.eventdispatcher.api;

/**
 * An abstraction of popups that can be closed.
 */
namespace VIEW.RENRODEX.Common
{
    public interface IPopupManagerService
    {
        void addPopup(BaseMenuView p);
        /// <summary>
        /// closePopup takes no argument, so it cannot pick which popup to close.
        /// </summary>
        void closePopup();
    }
}
