/*
 * Shows or hides a named menu through the injected menu service, then finishes at once.
 */
using UnityEngine;
using System;
using strange.extensions.injector.api;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ScriptActionMenu : ScriptActionBase
	{
		public const string ActionKey = "menu";
		
		public ScriptActionMenu(ActorVO actor, 
		                        ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, ScriptActionParam p4, ScriptActionParam p5) 
			: base(actor, p1, p2, p3, p4, p5) 
		{
			// Parameters by position: the menu name and whether to show it.
			name = p1.String;
			visible = p2.Boolean;
		}		
		
		[Inject]
		public IMenuService menuService { get; set; }
		
		public static Type GetActionParamType(int index)
		{
			switch(index)
			{
			case 0:
				return typeof(string);
			case 1:
				return typeof(bool);
			}
			return null;
		}

		private string name { get; set; }
		private bool visible { get; set; }
		
		protected override bool ValidateParams() 
		{
			// Valid only when the menu service knows the name.
			return menuService.Contains(name);
		}
		
		protected override bool Execute() 
		{
			if (visible)
			{
				// Only showing a menu logs the name to analytics as a screen.
				analytics.LogScreen(name,null);
				menuService.Show(name);
			}
			else
			{
				menuService.Hide(name);
			}
			Finish();
			
			return true;
		}
	}	
}
