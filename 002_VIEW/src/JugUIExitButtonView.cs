/*
 * Exposes one exit button: init routes its click to a PRESSED_EXIT dispatch, and the setters let a
 * mediator enable the button or recolour it for tutorials.
 */
using UnityEngine;
using VIEW;
using VIEW.RENRODEX;
using VIEW.RENRODEX.Common;

public class JugUIExitButtonView : VIEW.RENRODEX.Common.BaseMenuView
{
	public static readonly string PRESSED_EXIT = "PRESSED_EXIT";

	public UIButton exitButton;

	#region Unity Function Callbacks

	public override void init()
	{
		if (this.exitButton == null)
		{
			Debug.LogError("Must provide a exitButton refernce to " + this.GetType());
		}
		else 
		{
			EventDelegate.Add(exitButton.onClick, OnExit);
		}
		base.init();
	}


	#endregion

	public void setButtonEnabled(bool enabled)
	{
		exitButton.isEnabled = enabled;
	}

	public void setTutorialView(bool inTutorial)
	{
		// In a tutorial the idle colour copies disabledColor, otherwise it copies hover.
		Color c = inTutorial ? exitButton.disabledColor : exitButton.hover;
		exitButton.defaultColor = c;
	}

	private void OnExit()
	{
		dispatcher.Dispatch(PRESSED_EXIT);
	}
}
