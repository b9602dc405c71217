/*
 * Sets up the manager part of the app as a StrangeIoC context. mapBindings first lets the base
 * JugContext register its bindings, then adds a manager model, a config model shared across
 * contexts, view-to-mediator pairs and string-keyed commands. When a bound view registers with the
 * context, its mediator is attached; when an event key is dispatched, its command runs.
 */
using Facebook.Unity;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Manager
{
	public class ManagerContext : JugContext
    {
        public ManagerContext(MonoBehaviour view) : base(view)
        {
        }

        public ManagerContext(MonoBehaviour view, strange.extensions.context.api.ContextStartupFlags flags) : base(view, flags)
        {
        }

        protected override void mapBindings()
        {
            // This runs first so the bindings from JugContext are in place before the manager's
            // own are added on top.
            base.mapBindings();

            // ToSingleton means every injection of IManagerModel in this context receives the same
            // ManagerModel instance.
            injectionBinder.Bind<IManagerModel>().To<ManagerModel>().ToSingleton();

            // A non-null result means the interface is already bound, so the existing binding and
            // its singleton are kept rather than replaced. CrossContext then makes the first
            // binding visible to other contexts.
            if (injectionBinder.GetBinding<IManagerConfigModel>() == null)
            {
                injectionBinder.Bind<IManagerConfigModel>().To<ManagerConfigModel>().ToSingleton().CrossContext();
            }

            // Each pair below attaches the named mediator to any instance of that view registered
            // with this context.
            mediationBinder.Bind<ResourcesView>().To<ResourcesMediator>();
            mediationBinder.Bind<MenuButtonView>().To<MenuButtonMediator>();
            mediationBinder.Bind<JugUIGameMenuView>().To<JugUIGameMenuMediator>();
            mediationBinder.Bind<JugUIShareMenuView>().To<JugUIShareMenuMediator>();
            mediationBinder.Bind<JugUIOptionButtonView>().To<JugUIOptionButtonMediator>();
            mediationBinder.Bind<JugUIExitButtonView>().To<JugUIExitButtonMediator>();

            mediationBinder.Bind<JugUIInventoryButtonView>().To<JugUIInventoryButtonMediator>();
            mediationBinder.Bind<JugUIInventoryView>().To<JugUIInventoryMediator>();

            mediationBinder.Bind<JugUIHardCurrencyPopupView>().To<JugUIHardCurrencyPopupMediator>();
            mediationBinder.Bind<JugUIAccountSettingsView>().To<JugUIAccountSettingsMediator>();

            mediationBinder.Bind<JugUICreateAccountView>().To<JugUICreateAccountMediator>();

            mediationBinder.Bind<JugUIInfoView>().To<JugUIInfoMediator>();

            mediationBinder.Bind<SecrectQaMenuView>().To<SecrectQaMenuMediator>();
            mediationBinder.Bind<ABTestQAObjectView>().To<ABTestQAObjectMediator>();


            mediationBinder.Bind<SetDailyReminderView>().To<SetDailyReminderMediator>();
            mediationBinder.Bind<DictionaryMenuView>().To<DictionaryMenuMediator>();
            mediationBinder.Bind<LexiconMenuView>().To<LexiconMenuMediator>();


            // Command keys are plain strings, so a dispatcher must use exactly the same text; an
            // unmatched key triggers no command.
            commandBinder.Bind("COMMAND_QUIT").To<JugUIQuitCommand>();
            commandBinder.Bind("COMMAND_TOGGLE_GAME_MENU").To<JugUIToggleGameMenuCommand>();
            commandBinder.Bind("COMMAND_TOGGLE_INVENTORY_MENU").To<JugUIToggleInventoryCommand>();
            commandBinder.Bind("COMMAND_PURCHASE_STORE").To<JugUIStorePurchaseCommand>();
            commandBinder.Bind("COMMAND_PURCHASE_POPUP").To<JugUIPurchasePopupCommand>();
            commandBinder.Bind("COMMAND_EXECUTE_EXPRESSION").To<JugUIExpressionEngineCommand>();


            // "RESTART" reuses the quit command, so dispatching either key runs JugUIQuitCommand.
            commandBinder.Bind("RESTART").To<JugUIQuitCommand>();
            commandBinder.Bind("MODULE_MENU_EXIT").To<JugUIExitCommand>();


            commandBinder.Bind("COMMAND_SET_ACCOUNT_SETTINGS_VISIBILITY").To<JugUIAccountSettingsVisibilityCommand>();
            commandBinder.Bind("COMMAND_SET_CREATE_ACCOUNT_VISIBILITY").To<JugUICreateAccountVisibilityCommand>();
            commandBinder.Bind("COMMAND_SET_SFX").To<JugUISetSFXCommand>();
            commandBinder.Bind("COMMAND_SET_VOICE").To<JugUISetVoiceCommand>();
            commandBinder.Bind("COMMAND_SET_GENDER").To<JugUISetGenderCommand>();
            commandBinder.Bind("COMMAND_SET_QA_UI_VISIBLE").To<JugUISetQAUIVisibleCommand>();
            commandBinder.Bind("COMMAND_CHANGE_SKILL_LEVEL").To<JugUIChangeSkillLevelCommand>();

            commandBinder.Bind("EXCEPTION").To<JugUIExceptionPopupCommand>();

            // Once unbinds this after its first execution, so the start command runs a single time
            // even if START is dispatched again.
            commandBinder.Bind(strange.extensions.context.api.ContextEvent.START).To<JugUIStartCommand>().Once();

            commandBinder.Bind("COMMAND_FORCE_ABTEST").To<ForceABTestCommand>();
            commandBinder.Bind("COMMAND_DONT_FORCE_ABTEST").To<DontForceABTestCommand>();
            commandBinder.Bind("COMMAND_RESET_FORCE_ABTEST").To<ResetForceABTestCommand>();
        }
    }
}
