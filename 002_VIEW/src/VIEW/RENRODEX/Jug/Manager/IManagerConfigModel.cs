/*
 * Declares settable flags that enable skill selection, the exit, gender, change-course and QA UI
 * buttons, and tutorial button views, plus a read-only dispatcher.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Manager
{
    public interface IManagerConfigModel
    {
        bool enableSkillSelection { get; set; }
        bool enableExitButton { get; set; }
        bool enableGenderButton { get; set; }
        bool enableChangeCourseButton { get; set; }
        bool enableQAUIButton { get; set; }
        bool enableTutorialButtonViews { get; set; }
        IEventDispatcher dispatcher { get; }
    }

}
