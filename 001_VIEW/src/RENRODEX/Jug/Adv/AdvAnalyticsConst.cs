/*
 * Holds the string keys for adventure analytics in three groups: top-level event names, action
 * names for goal engagement, content and navigation, and parameter names for goal, answer, XP and
 * feedback values. Each value is the same as its constant's name except XP.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
    public class AdvAnalyticsConst
    {
    	public const string LOADING = "LOADING";
        public const string FULL = "FULL";
        public const string START = "START";
        public const string ANSWER = "ANSWER";
        public const string GOAL = "GOAL";
        public const string ALL_GOALS_COMPLETE = "ALL_GOALS_COMPLETE";
        public const string POPUP = "POPUP";

        public const string ENGAGE_GOAL = "ENGAGE_GOAL";
        public const string DISENGAGE_GOAL = "DISENGAGE_GOAL";
        public const string GOAL_COMPLETE = "GOAL_COMPLETE";
        public const string CONTENT = "CONTENT";
        public const string TRANSLATE = "TRANSLATE";
        public const string NAVIGATION = "NAVIGATION";
        public const string NAV_TO_GOAL = "NAV_TO_GOAL";
        public const string FREE_NAV = "FREE_NAV";
        public const string EXIT = "EXIT";
        public const string PLAY = "PLAY";

        public const string GOAL_PROGRESS = "GOAL_PROGRESS";
        public const string GOAL_STEP = "GOAL_STEP";
        public const string CORRECT_ANSWER = "CORRECT_ANSWER";
        public const string INCORRECT_ANSWER = "INCORRECT_ANSWER";
        public const string SCRIPT_ELEMENT_INDEX_1_BASED = "SCRIPT_ELEMENT_INDEX_1_BASED";
        public const string GOAL_ID = "GOAL_ID";
        public const string UNIQUE_GOAL_ID = "UNIQUE_GOAL_ID";
        public const string ANSWER_ID = "ANSWER_ID";
        public const string QUESTION_ID = "QUESTION_ID";
        /// <summary>
        /// The value is "POINTS", not "XP", so anything that matches this key by its text must look
        /// for POINTS.
        /// </summary>
        public const string XP = "POINTS";
        public const string FEEDBACK = "FEEDBACK";
        public const string COMPLETED_ADVENTURE = "COMPLETED_ADVENTURE";
    }
}
