/*
 * Create-account view that maps its close, submit, Facebook and Google buttons to event strings
 * and dispatches the matching string on a click; the mediator reads the username and password
 * inputs directly.
 */
using UnityEngine;
using VIEW;
using VIEW.RENRODEX;
using VIEW.RENRODEX.Common;
using System.Collections.Generic;
 
namespace VIEW.RENRODEX.Jug.Manager
{
	public class JugUICreateAccountView : BaseMenuView
	{
		public static readonly string CLOSE = "CLOSE";
		public static readonly string SUBMIT = "SUBMIT";
		public static readonly string FACEBOOK = "FACEBOOK";
		public static readonly string GOOGLE = "GOOGLE";

		public UIButton close;
		public UIInput username;
		public UIInput password;
		public UIButton submit;
		public UIButton facebook;
		public UIButton google;
		
		[Inject] public IManagerModel model { get; set; }

		#region Unity Function Callbacks

		public override void init()
		{
			// Setup Settings
			SetupButton(close, CLOSE);
			SetupButton(submit, SUBMIT);
			SetupButton(facebook, FACEBOOK);
			SetupButton(google, GOOGLE);
			base.init();
		}
		#endregion

		
		Dictionary<UIButton, string> buttonEventMap = new Dictionary<UIButton, string>();
		private void SetupButton(UIButton button, string eventType)
		{
			// Unassigned buttons are skipped, so they never dispatch; registering a button twice
			// makes Add throw.
			if(button != null)
			{	
				EventDelegate.Add(button.onClick, OnButtonPressed);
				buttonEventMap.Add(button, eventType);
			}
		}


		private void OnButtonPressed()
		{
			// All four buttons share this handler; UIButton.current tells which one fired.
			UIButton button = UIButton.current;
			if(buttonEventMap.ContainsKey(button))
			{
				dispatcher.Dispatch(buttonEventMap[button]);
			}
		}

	}
}
