/*
 * Event names that ManagerConfigModel dispatches when one of its enable flags is set. Each
 * constant's value equals its own name, so a listener can bind to either the field or the literal
 * string.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Manager {
	public class ManagerConfigEvents {
		public static readonly string ENABLE_SKILL_SELECTION_CHANGED			= "ENABLE_SKILL_SELECTION_CHANGED";
		public static readonly string ENABLE_EXIT_BUTTON_CHANGED				= "ENABLE_EXIT_BUTTON_CHANGED";
		public static readonly string ENABLE_GENDER_BUTTON_CHANGED				= "ENABLE_GENDER_BUTTON_CHANGED";
		public static readonly string ENABLE_CHANGE_COURSE_CHANGED				= "ENABLE_CHANGE_COURSE_CHANGED";
		public static readonly string ENABLE_QA_UI_CHANGED						= "ENABLE_QA_UI_CHANGED";
		public static readonly string ENABLE_TUTORIAL_BUTTON_VIEWS_CHANGED		= "ENABLE_TUTORIAL_BUTTON_VIEWS_CHANGED";
	}
}
