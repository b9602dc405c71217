/*
 * Turns clicks on the account and Facebook buttons into PRESSED_ACCOUNT and PRESSED_FACEBOOK
 * events on the view's dispatcher for the share menu mediator to handle.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

public class JugUIShareMenuView : BaseMenuView
{

	public static readonly string PRESSED_ACCOUNT = "PRESSED_ACCOUNT";
	public static readonly string PRESSED_FACEBOOK = "PRESSED_FACEBOOK";

	public UIButton accountButton;
	public UIButton facebookButton;




	/// <summary>
	/// Each button is checked on its own, so one missing reference still leaves the other button
	/// wired, and init still reaches base.init.
	/// </summary>
	public override void init()
	{
		if(accountButton == null)
		{
			Debug.LogError("Must provide a accountButton refernce to " + this.GetType () );
		}
		else
		{
			EventDelegate.Add(accountButton.onClick, OnAccount);
		}

		if(facebookButton == null)
		{
			Debug.LogError("Must provide a facebookButton refernce to " + this.GetType () );
		}
		else
		{
			EventDelegate.Add(facebookButton.onClick, OnFacebook);
		}


		base.init();
	}
	
	
	private void OnAccount()
	{
		dispatcher.Dispatch(PRESSED_ACCOUNT);
	}

	
	private void OnFacebook()
	{

		dispatcher.Dispatch(PRESSED_FACEBOOK);
	}


}
