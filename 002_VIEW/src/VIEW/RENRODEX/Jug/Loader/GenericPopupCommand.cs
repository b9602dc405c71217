/*
 * Shell command that registers and opens the popup named by its first argument, then keeps itself
 * retained until that popup closes.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Loader {
    public class GenericPopupCommand : ShellCommand {
		public class MyArgs
		{
			[ShellArg(1)] public string popup;
		}

		[Inject]
		public IPopupFactoryService popupFactoryService {get; set;}

		[Inject]
		public EnvModel model {get; set;}

		[Inject]
		public IStringIndirectionService stringIndirectionService {get; set;}

        public override void ShellExec(string[] args) {

            MyArgs p = ArgParse<MyArgs>(args);

            popupFactoryService.RegisterResource(p.popup);

            var o = popupFactoryService.createAndAddPopup(p.popup, null, true);
			
			try
			{
				// The close callback is added before Retain; if the created object or its
				// BaseMenuView is null, the exception is swallowed before Retain, so the command
				// is not kept alive.
				var c = o.GetComponent<BaseMenuView>();
				c.AddCloseCallback(this.Release);
				this.Retain();
			}
			catch
			{}

        }
    }

}
