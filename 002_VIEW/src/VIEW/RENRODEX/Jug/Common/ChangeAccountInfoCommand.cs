/*
 * Event command whose only action is opening a fixed web address through Application.OpenURL, with
 * no popup shown.
 */
using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
	public class ChangeAccountInfoCommand : EventCommand
	{
		[Inject]
		public IPopupFactoryService popupFactoryService { get; set; }
		
		override public void Execute()
		{
			Application.OpenURL("http://www.vendor.example");
		}
	}
}
