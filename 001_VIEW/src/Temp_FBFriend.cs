/*
 * Counts checked friend entries in a grid every frame and enables the invite button only once the
 * count reaches the required number, showing on a label how many more are still needed. An entry
 * counts as checked when it has an active child named ChkMark; ToggleSelectAll shows or hides
 * those marks for all entries at once.
 */
using UnityEngine;

public class Temp_FBFriend : MonoBehaviour 
{
	public GameObject fbGrid;
	public int numOfInvitesNec;
	public GameObject inviteButton;
	public UILabel numOfInvitesLeft;

	public int totInvites;

	private bool isActive = true;
	private bool selectAll = true;

	// Use this for initialization
	void Start () 
	{
		// selectAll starts true, so this first toggle flips it to false and hides every check
		// mark.
		if(numOfInvitesNec > 0)
		{
			ToggleSelectAll();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		CheckInvites();
	}

	private void CheckInvites()
	{
		totInvites = 0;
		foreach(Transform child in fbGrid.transform)
		{
			foreach(Transform subChild in child)
			{
				if(subChild.name == "ChkMark" && subChild.gameObject.activeInHierarchy)
				{
					totInvites++;
					break;
				}
			}
		}

		// if over min amount, activate button
		// if less set button unclickable
		if(totInvites >= numOfInvitesNec && isActive == false)
		{
			inviteButton.GetComponent<UIButton>().isEnabled = true;
			isActive = true;
		}
		if(totInvites < numOfInvitesNec && isActive == true)
		{                 
			inviteButton.GetComponent<UIButton>().isEnabled = false;
			isActive = false;
		}

		// check how many invites until required limit
		int numInvitesNeeded = numOfInvitesNec - totInvites;
		// Clamped at zero: with 5 required and 7 checked the label shows 0 rather than -2.
		numInvitesNeeded = numInvitesNeeded < 0 ? 0 : numInvitesNeeded;
		numOfInvitesLeft.text = numInvitesNeeded.ToString();
	}

	public void ToggleSelectAll()
	{
		selectAll = !selectAll;

		foreach(Transform child in fbGrid.transform)
		{
			foreach(Transform subChild in child)
			{
				// Only the first ChkMark under each entry is switched, matching how CheckInvites
				// counts at most one per entry.
				if(subChild.name == "ChkMark")
				{
					subChild.gameObject.SetActive(selectAll);
					break;
				}
			}
		}
	}

}
