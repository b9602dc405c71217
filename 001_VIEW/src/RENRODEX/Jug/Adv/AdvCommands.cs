using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Keeps command event names as hard-coded strings. Each string must match a name bound in
    /// AdvContext exactly, or dispatching it does nothing.
    /// </summary>
    public class AdvCommands
    {
        // to avoid gratuitous use of Enum.Parse for commands from xml & commands for Touch Tags
        // I chose to hard-code the commands here rather than use reflection to make a call table or some such

        QuitAdventureCommand quit_adventure;
        FailCommand adv_fail;
        TouchTagEnable touch_tag_enabled;
        TouchTagTranslate touch_tag_translate;
        /// <summary>
        /// Bound in AdvContext to CmdLaunchRhythmCommand.
        /// </summary>
        string rr = "COMMAND_LAUNCH_RHYTHM_CMD_LINE";
        string goal = "COMMAND_TEST_START_GOAL";
        string skip_current_goal = "COMMAND_SKIP_CURRENT_GOAL";
        string skip_current_script_element = "COMMAND_SKIP_CURRENT_SCRIPT_ELEMENT";
        string show_goal_id = "COMMAND_SHOW_GOAL_ID";
        /// <summary>
        /// The same event that AdvContext binds to ShowEndAdventureUI.
        /// </summary>
        string advrewardpopup = "MODEL_ALL_GOALS_COMPLETED";
        string testLogFatal = "COMMAND_TEST_LOG_FATAL";

    }
}
