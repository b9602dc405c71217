/*
 * Shows a named popup only while its flag "progress.popups.<name>" is false. Shell arg 1 supplies
 * the name. The flag is marked persistent, then set true before the popup is built. The command
 * retains itself until the popup's close callback releases it.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class PopupOnceCommand : ShellCommand
    {
        [Inject]
        public IPopupFactoryService popupFactoryService { get; set; }

        [Inject]
        public EnvModel model { get; set; }

        [Inject]
        public IStringIndirectionService stringIndirectionService { get; set; }

        public override void ShellExec(string[] args)
        {
            MyArgs inst = ArgParse<MyArgs>(args);
            string key = "progress.popups." + inst.popup;
            PersistenceShim.Instance.Persist(key);
            bool shown = Globals.Instance.Get<bool>(key);

            if (!shown)
            {
                // The flag is set before the popup is created, so a failure below still counts as
                // shown.
                Globals.Instance.Set(key, true);
                popupFactoryService.RegisterResource(inst.popup);
                GameObject popup = popupFactoryService.createAndAddPopup(inst.popup);

                // If the popup has no BaseMenuView, the exception is swallowed before Retain. The
                // command is then not held open.
                try
                {
                    BaseMenuView menuView = popup.GetComponent<BaseMenuView>() as BaseMenuView;
                    menuView.AddCloseCallback(Release);
                    Retain();
                }
                catch
                {
                }
            }
        }

        public class MyArgs
        {
            [ShellArg(1)]
            public string popup;
        }
    }
}
