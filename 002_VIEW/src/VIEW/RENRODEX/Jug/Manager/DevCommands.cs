/*
 * Declares private, unassigned fields of seven command types and four string fields initialized
 * from JugUIEvent's expression-execution and A/B-test forcing event names. The class has no
 * methods or explicit constructor.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common;
using strange.extensions.context.impl;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class DevCommands
    {
		ReminderPopupCommand show_reminder_popup;
		JugUIStorePurchaseCommand store_energy_purchase;
		ShowDictionaryCommand show_dictionary;
		PerfectPronunciationPopupCommand show_pronunciation_popup;
		ShowLexiconCommand show_lexicon;
		OpenLexiconToWord show_lexicon_word;
		UseNativeLexiconCommand change_lexicon_language;

    	/// <summary>
    	/// The JugUIEvent values are compile-time constants, so these strings equal them exactly.
    	/// </summary>
    	string ee = JugUIEvent.COMMAND_EXECUTE_EXPRESSION;
    	string force_abtest = JugUIEvent.COMMAND_FORCE_ABTEST;
    	string dont_force_abtest = JugUIEvent.COMMAND_DONT_FORCE_ABTEST;
		string reset_force_abtest = JugUIEvent.COMMAND_RESET_FORCE_ABTEST;
    }
}
