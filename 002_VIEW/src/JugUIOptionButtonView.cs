/*
 * Turns option button clicks into a PRESSED_OPTION event on the view's dispatcher; a missing
 * button reference is logged and leaves the click unbound.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

public class JugUIOptionButtonView : BaseMenuView 
{
	
	public static readonly string PRESSED_OPTION = "PRESSED_OPTION";
	public UIButton optionButton;
	
	public override void init()
	{
		
		if(optionButton == null)
		{
			Debug.LogError("Must provide a optionButton refernce to " + this.GetType () );
		}
		else
		{
			EventDelegate.Add(optionButton.onClick, OnExit);
		} 
		base.init();
	}
	
	
	private void OnExit()
	{
		dispatcher.Dispatch(PRESSED_OPTION);
	}
	
	
}
