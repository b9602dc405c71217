/*
 * Keeps one panel of a group in front by setting UIPanel depths on it and its children, pushing
 * every other group member's panels to the back depth. Start brings the configured panel forward.
 */
using UnityEngine;

public class Temp_TogglePanelDepth : MonoBehaviour 
{
	public int frontPanelDepth;
	public int backPanelDepth;
	public GameObject[] panelsInGroup;
	public GameObject panelInFrontAtStart;
	
	void Start () 
	{
		// Nothing is reordered at start when no front panel is assigned.
		if(panelsInGroup.Length < 0 || !panelInFrontAtStart)
		{
			return;
		}

		BringPanelToFront(panelInFrontAtStart);
	}
	
	public void BringPanelToFront(GameObject panel)
	{
		foreach(GameObject aPanel in panelsInGroup)
		{
			if(aPanel == panel)
			{
				UIPanel[] panels = aPanel.GetComponentsInChildren<UIPanel>();
				foreach(UIPanel childPanel in panels)
				{
					// Nested panels sit one above the chosen root, so a front depth of 10 gives
					// the root 10 and its child panels 11.
					childPanel.depth = (childPanel.gameObject == aPanel) ? frontPanelDepth : (frontPanelDepth + 1);
				}
			}
			else
			{
				UIPanel[] panels = aPanel.GetComponentsInChildren<UIPanel>();
				foreach(UIPanel childPanel in panels)
				{
					childPanel.depth = backPanelDepth;
				}
			}
		}
	}

	void AddressChildPanels(GameObject panel)
	{

	}

}
