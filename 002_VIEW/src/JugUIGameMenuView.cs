/*
 * Game menu view whose account button click dispatches PRESSED_ACCOUNT, and whose menuButtons can
 * be recoloured together for tutorial mode.
 */
using UnityEngine;
using VIEW;
using VIEW.RENRODEX;
using VIEW.RENRODEX.Common;

public class JugUIGameMenuView : VIEW.RENRODEX.Common.BaseMenuView
{
	
	public static readonly string PRESSED_ACCOUNT = "PRESSED_ACCOUNT";

	public UIButton[] menuButtons;
	public UIButton accountButton;

	#region Unity Function Callbacks

	public override void init()
	{
		if (this.accountButton == null)
		{
			Debug.LogError("Must provide a accountButton refernce to " + this.GetType());
		}
		else 
		{
			EventDelegate.Add(accountButton.onClick, OnAudio);
		}
		base.init();
	}


	#endregion

	public void setTutorialView(bool inTutorial)
	{
		foreach(UIButton button in menuButtons)
		{
			// In a tutorial each button's idle colour becomes its disabledColor, otherwise its
			// hover colour; menuButtons must be assigned or the foreach throws.
			Color c = inTutorial ? button.disabledColor : button.hover;
			button.defaultColor = c;
		}
	}

	private void OnAudio()
	{
		dispatcher.Dispatch(PRESSED_ACCOUNT);
	}
}
