/*
 * Declares settable manager state: a module name, visibility flags for the game, share, option,
 * exit and inventory controls, panels and menus, a lock on the inventory panel, a logged-in flag,
 * and a dispatcher.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Manager
{
    public interface IManagerModel
    {
        string moduleName { get; set; }
        bool showGameMenu { get; set; }
        bool showShareMenu { get; set; }
        bool showOptionButton { get; set; }
        bool showExitButton { get; set; }
        bool showInvButton { get; set; }
        bool showInventoryPanel { get; set; }
        bool lockInventoryPanel { get; set; }
        bool showAccountSettingsMenu { get; set; }
        bool showDictionaryMenu { get; set; }
        bool showLexiconMenu { get; set; }
        bool showCreateAccountMenu { get; set; }
        bool loggedIn { get; set; }
        bool showResources { get; set; }
        /// <summary>
        /// Unlike in the loader, manager-config, template and tutorial models, this dispatcher can
        /// also be set.
        /// </summary>
        IEventDispatcher dispatcher { get; set; }
    }
}
