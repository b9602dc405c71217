/*
 * Flips each listed object between active and inactive; an object hidden by an inactive parent
 * counts as inactive and gets activated.
 */
using UnityEngine;

public class Temp_ToggleObjects : MonoBehaviour 
{
	public GameObject[] objectsToToggle;

	public void ToggleObj ()
	{
		for(int i=0; i<objectsToToggle.Length; i++)
		{
			if(objectsToToggle[i].activeInHierarchy)
			{
				objectsToToggle[i].SetActive(false);
			}
			else
			{
				objectsToToggle[i].SetActive(true);
			}
		}
	}

}
