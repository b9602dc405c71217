/*
 * Holds flags that switch whole UI views on or off and announces each change on the injected
 * dispatcher under the matching ManagerConfigEvents name. Every setter stores the value first and
 * dispatches afterwards, so a listener that reads the property sees the new value. Setters
 * dispatch even when the value is unchanged.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Manager {
	public class ManagerConfigModel : IManagerConfigModel {

		/// <summary>
		/// Setters call this with no null check, so setting a flag before injection throws.
		/// </summary>
		[Inject]
		public IEventDispatcher dispatcher				{ get; set; }

		// VIEW Visibility options - modify from here and the view will toggle it's visibility.
		///////////////////////////////////////////////////////////////////////

		// SKILL SELECTION VIEW VISIBILITY
		private bool _enableSkillSelection = true;
		public bool enableSkillSelection {
			get { return _enableSkillSelection; }
			set {
				_enableSkillSelection = value;
				dispatcher.Dispatch(ManagerConfigEvents.ENABLE_SKILL_SELECTION_CHANGED);
			}
		}

		// EXIT BUTTON VISIBILITY
		private bool _enableExitButton = false;
		public bool enableExitButton {
			get { return _enableExitButton; }
			set {
				_enableExitButton = value;
				dispatcher.Dispatch(ManagerConfigEvents.ENABLE_EXIT_BUTTON_CHANGED);
			}
		}

		// GENDER CHANGE BUTTON VISIBILITY
		private bool _enableGenderButton = true;
		public bool enableGenderButton {
			get { return _enableGenderButton; }
			set {
				_enableGenderButton = value;
				dispatcher.Dispatch(ManagerConfigEvents.ENABLE_GENDER_BUTTON_CHANGED);
			}
		}

		/// <summary>
		/// The QA UI button starts hidden; only this flag and the exit button default to false.
		/// </summary>
		private bool _enableQAUIButton = false;
		public bool enableQAUIButton {
			get { return _enableQAUIButton; }
			set {
				_enableQAUIButton = value;
				dispatcher.Dispatch(ManagerConfigEvents.ENABLE_QA_UI_CHANGED);
			}
		}

		// CHANGE COURSE BUTTON VISIBILITY
		private bool _enableChangeCourseButton = true;
		public bool enableChangeCourseButton
		{
			get { return _enableChangeCourseButton; }
			set
			{
				_enableChangeCourseButton = value;
				dispatcher.Dispatch(ManagerConfigEvents.ENABLE_CHANGE_COURSE_CHANGED);
			}
		}

		// TUTORIAL BUTTON VIEWS VISIBILITY
		private bool _enableTutorialButtonViews = true;
		public bool enableTutorialButtonViews
		{
			get { return _enableTutorialButtonViews; }
			set
			{
				_enableTutorialButtonViews = value;
				dispatcher.Dispatch(ManagerConfigEvents.ENABLE_TUTORIAL_BUTTON_VIEWS_CHANGED);
			}
		}
	}
}
