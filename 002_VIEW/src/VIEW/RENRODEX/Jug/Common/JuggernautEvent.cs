/*
 * Collects event names as string constants whose values equal their identifiers, so dispatching
 * the constant or the same literal reaches the same listeners. FacebookToggleLoginCommand, for
 * example, waits on FACEBOOK_LOGIN_STATE_CHANGED from here.
 */
namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// JuggernautEvent lists all supported events specific to the Juggernaut project. 
    /// </summary>
	public class JuggernautEvent
	{
        /* Marketing App Commands */
        public const string COMMAND_CREATE_ACCOUNT_SUBMIT_CREDS = "COMMAND_CREATE_ACCOUNT_SUBMIT_CREDS";
        /// <summary>
        /// Listeners are matched by string equality, so every value in this class must stay
        /// distinct; two constants with the same text could not be told apart.
        /// </summary>
        public const string COMMAND_FACEBOOK_LOGIN = "COMMAND_FACEBOOK_LOGIN";
        public const string COMMAND_GOOGLE_LOGIN = "COMMAND_GOOGLE_LOGIN";
        public const string COMMAND_CONFIRM_SIGN_OUT = "COMMAND_CONFIRM_SIGN_OUT";
        public const string COMMAND_SIGN_OUT = "COMMAND_SIGN_OUT";
        public const string COMMAND_CHANGE_ACCOUNT_INFO = "COMMAND_CHANGE_ACCOUNT_INFO";

        /* Global Commands */
        public const string EXCEPTION = "EXCEPTION";
        public const string RESTART = "RESTART";

        /* Facebook Commands */
        public const string FACEBOOK_LOGIN_STATE_CHANGED = "FACEBOOK_LOGIN_STATE_CHANGED";
        public const string FACEBOOK_LOGIN_FAILED = "FACEBOOK_LOGIN_FAILED";
        public const string UI_IDLE = "UI_IDLE";

        /* Facebook App Events */
        public const string FACEBOOK_SHARE_COMPLETE = "FACEBOOK_SHARE_COMPLETE";
        public const string FACEBOOK_SHARE_FAILED = "FACEBOOK_SHARE_FAILED";
        public const string FACEBOOK_INVITE_COMPLETE = "FACEBOOK_INVITE_COMPLETE";
        public const string FACEBOOK_INVITE_FAILED = "FACEBOOK_INVITE_FAILED";
        public const string FACEBOOK_CONTACTS_READ = "FACEBOOK_CONTACTS_READ";
        public const string FACEBOOK_DEEP_LINK_ADDED = "FACEBOOK_DEEP_LINK_ADDED";
	}
}
