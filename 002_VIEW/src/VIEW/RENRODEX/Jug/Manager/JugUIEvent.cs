
/*
 * Collects the event name strings shared by the manager commands, mediators and models. Each value
 * equals its constant's name except MODEL_GAME_MENU_VISIBILITY_CHANGED, whose value lacks the
 * _CHANGED suffix. Listeners must therefore refer to the constant rather than retype its name.
 */
namespace VIEW.RENRODEX.Jug.Manager
{
    /// <summary>
    /// These are compile-time constants, so code in other assemblies embeds their values. After
    /// changing a value, those assemblies must be rebuilt too, or they keep dispatching or
    /// listening for the old string.
    /// </summary>
    public class JugUIEvent
    {
        public const string COMMAND_QUIT = "COMMAND_QUIT";
        /// <summary>
        /// JugUIAccountSettingsVisibilityCommand dispatches this with a false payload after
        /// updating the model.
        /// </summary>
        public const string COMMAND_TOGGLE_GAME_MENU = "COMMAND_TOGGLE_GAME_MENU";
        public const string COMMAND_TOGGLE_INVENTORY_MENU = "COMMAND_TOGGLE_INVENTORY_MENU";
        public const string COMMAND_PURCHASE_POPUP = "COMMAND_PURCHASE_POPUP";
        public const string COMMAND_PURCHASE_HARD_POPUP = "COMMAND_PURCHASE_HARD_POPUP";
        public const string COMMAND_PURCHASE_STORE = "COMMAND_PURCHASE_STORE";
        /// <summary>
        /// This value and the three A/B-test forcing names below are also copied into DevCommands
        /// string fields.
        /// </summary>
        public const string COMMAND_EXECUTE_EXPRESSION = "COMMAND_EXECUTE_EXPRESSION";
        /// <summary>
        /// JugUIAccountSettingsVisibilityCommand and JugUICreateAccountVisibilityCommand each read
        /// their payload as a boxed bool. A dispatch that reaches either one must carry a bool
        /// payload, or the cast throws.
        /// </summary>
        public const string COMMAND_SET_ACCOUNT_SETTINGS_VISIBILITY = "COMMAND_SET_ACCOUNT_SETTINGS_VISIBILITY";
        public const string COMMAND_SET_CREATE_ACCOUNT_VISIBILITY = "COMMAND_SET_CREATE_ACCOUNT_VISIBILITY";
        public const string COMMAND_SET_VOICE = "COMMAND_SET_VOICE";
        public const string COMMAND_SET_SFX = "COMMAND_SET_SFX";
        public const string COMMAND_SET_GENDER = "COMMAND_SET_GENDER";
        public const string COMMAND_SET_QA_UI_VISIBLE = "COMMAND_SET_QA_UI_VISIBLE";
        /// <summary>
        /// JugUIChangeSkillLevelCommand reads its payload as a SkillLevelVO. Any other payload
        /// becomes null, which is still stored as the skill level and logged.
        /// </summary>
        public const string COMMAND_CHANGE_SKILL_LEVEL = "COMMAND_CHANGE_SKILL_LEVEL";
        
        /// <summary>
        /// The value is MODEL_GAME_MENU_VISIBILITY, not the constant's name; raw strings typed to
        /// match the name will not match it.
        /// </summary>
        public const string MODEL_GAME_MENU_VISIBILITY_CHANGED = "MODEL_GAME_MENU_VISIBILITY";
        public const string MODEL_SHARE_MENU_VISIBILITY_CHANGED = "MODEL_SHARE_MENU_VISIBILITY_CHANGED";
        public const string MODEL_OPTION_BUTTON_VISIBILITY_CHANGED = "MODEL_OPTION_BUTTON_VISIBILITY_CHANGED";
        public const string MODEL_EXIT_BUTTON_VISIBILITY_CHANGED = "MODEL_EXIT_BUTTON_VISIBILITY_CHANGED";
        public const string MODEL_INV_BUTTON_VISIBILITY_CHANGED = "MODEL_INV_BUTTON_VISIBILITY_CHANGED";
        public const string MODEL_INV_PANEL_VISIBILITY_CHANGED = "MODEL_INV_PANEL_VISIBILITY_CHANGED";
        public const string MODEL_ACCOUNT_SETTINGS_MENU_VISIBILITY_CHANGED = "MODEL_ACCOUNT_SETTINGS_MENU_VISIBILITY_CHANGED";
        public const string MODEL_CREATE_ACCOUNT_MENU_VISIBILITY_CHANGED = "MODEL_CREATE_ACCOUNT_MENU_VISIBILITY_CHANGED";
        public const string MODEL_LOGGED_IN_CHANGED = "MODEL_LOGGED_IN_CHANGED";
        public const string MODEL_RESOURCE_VISIBILITY_CHANGED = "MODEL_RESOURCE_VISIBILITY_CHANGED";
        public const string MODEL_DICTIONARY_MENU_VISIBILITY_CHANGED = "MODEL_DICTIONARY_MENU_VISIBILITY_CHANGED";
        public const string MODEL_LEXICON_MENU_VISIBILITY_CHANGED = "MODEL_LEXICON_MENU_VISIBILITY_CHANGED";

        public const string MODULE_MENU_PAUSE = "MODULE_MENU_PAUSE";
        public const string MODULE_MENU_RESUME = "MODULE_MENU_RESUME";
        public const string MODULE_MENU_EXIT = "MODULE_MENU_EXIT";
        public const string MODULE_MENU_HELP = "MODULE_MENU_HELP";
        public const string MODULE_MENU_AUDIO = "MODULE_MENU_AUDIO";

        public const string INVENTORY_SELECTED = "INVENTORY_SELECTED";

        public const string MODEL_INV_SHOW_DOOBER = "MODEL_INV_SHOW_DOOBER";

        public const string COMMAND_FORCE_ABTEST = "COMMAND_FORCE_ABTEST";
        public const string COMMAND_DONT_FORCE_ABTEST = "COMMAND_DONT_FORCE_ABTEST";
        public const string COMMAND_RESET_FORCE_ABTEST = "COMMAND_RESET_FORCE_ABTEST";

        public const string COMMAND_SUBMIT_QA_PASS = "COMMAND_SUBMIT_QA_PASS";

        public const string PLAY_WORD_METER_LIST = "PLAY_WORD_METER_LIST";

        public const string ADD_WORD_TO_LIST = "ADD_WORD_TO_LIST";
    }
}
