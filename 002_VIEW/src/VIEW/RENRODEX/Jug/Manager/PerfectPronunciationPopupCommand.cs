/*
 * Console command that shows the pronunciation popup unless the pronunciation_played global is
 * true, and keeps itself retained until that popup closes.
 */
using UnityEngine;

using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class PerfectPronunciationPopupCommand : ShellCommand
    {
        [Inject]
        public IPopupFactoryService popupFactoryService { get; set; }

        // Called when the command is executed
        public override void ShellExec(string[] args)
        {
            if (Globals.Instance.Get<bool>("pronunciation_played") == false)
            {
                popupFactoryService.RegisterResource("PerfectPronunciationPopup");
                GameObject obj = popupFactoryService.createAndAddPopup("PerfectPronunciationPopup", null, true);

                // Retain keeps the command alive until the close callback calls Release. If the
                // popup has no BaseMenuView, the exception is swallowed and the command is not
                // retained.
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
}
