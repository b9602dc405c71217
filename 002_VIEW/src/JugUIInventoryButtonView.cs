/*
 * Turns inventory button clicks into a PRESSED_INVENTORY event on the view's dispatcher, and holds
 * the container and prefab that a mediator uses to spawn doober animations.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

public class JugUIInventoryButtonView : BaseMenuView
{
	
	public static readonly string PRESSED_INVENTORY = "PRESSED_INVENTORY";

	public UIButton invButton;
	public UIPanel dooberContainer;
	public GameObject doober_prefab;


	public override void init()
	{

		// The click handler is registered only when the button reference is set.
		if(invButton == null)
		{
			Debug.LogError("Must provide a invButton refernce to " + this.GetType () );
		}
		else
		{
			EventDelegate.Add(invButton.onClick, OnInv);
		}
		base.init();
	}



	private void OnInv()
	{
		dispatcher.Dispatch(PRESSED_INVENTORY);
	}
	
	
}

public class JugUIInventoryButtonDoober : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
