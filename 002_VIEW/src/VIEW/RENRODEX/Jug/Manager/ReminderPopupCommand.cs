/*
 * Console command that registers and opens the daily reminder prompt popup on every run, then
 * retains itself until the popup closes.
 */
using UnityEngine;

using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class ReminderPopupCommand : ShellCommand
    {
        [Inject]
        public IPopupFactoryService popupFactoryService { get; set; }

        [Inject]
        public EnvModel model { get; set; }

        [Inject]
        public IStringIndirectionService stringIndirectionService { get; set; }

        // Called when the command is executed
        public override void ShellExec(string[] args)
        {
            popupFactoryService.RegisterResource("SetDailyReminderPrompt");
            GameObject obj = popupFactoryService.createAndAddPopup("SetDailyReminderPrompt", null, true);

            // The close callback is attached before Retain, so Release is wired up first. Any
            // failure in this block, such as no BaseMenuView on the popup, is swallowed and leaves
            // the command unretained.
            try
            {
                BaseMenuView view = obj.GetComponent<BaseMenuView>();
                view.AddCloseCallback(Release);
                Retain();
            }
            catch { }
        }

    }
}
