/*
 * Shows and hides a menu object, playing the first UITweener on it when shown and the second when
 * hidden. All its tweens are disabled at start so they run only when called.
 */
using UnityEngine;

public class Temp_MenuNavigate : MonoBehaviour 
{
	public GameObject tweenParent;
	UITweener[] tweens;

	// Use this for initialization
	void Start ()
	{
		if(tweenParent)
		{
			tweens = tweenParent.GetComponents<UITweener>();
			foreach(UITweener tween in tweens)
			{
				tween.enabled = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void MenuIn()
	{
		TurnOnMenu();
		
		// Start must have run with tweenParent set, since tweens stays null otherwise.
		if(tweens.Length > 0)
		{
			tweens[0].ResetToBeginning();
			tweens[0].PlayForward();
		}
	}

	public void MenuOut()
	{
		// With one tween or none the menu is deactivated at once; with two, this method only plays
		// the second tween and leaves the object active.
		if(tweens.Length > 1)
		{
			tweens[1].ResetToBeginning();
			tweens[1].PlayForward();
		}
		else
		{
			TurnOffMenu();
		}
	}

	public void TurnOnMenu()
	{
		tweenParent.SetActive(true);
	}

	public void TurnOffMenu()
	{
		tweenParent.SetActive(false);
	}
}
