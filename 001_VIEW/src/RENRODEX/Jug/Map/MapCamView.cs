/*
 * Moves the map camera and spawns highlight effects on adventure buttons, looking each button up
 * by id through MapAdventuresData. Centering goes to the MapFocusOnAdventure component on the same
 * object, and its boolean selects the instant variant.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Map
{
    public class MapCamView : View
    {
        public GameObject effectPrefab;
        public GameObject pronunciationEffectPrefab;

        public Vector3 pronunciationOffset;

        public void init()
        {
        }
        
        public void CenterOn(string adventure)
        {
			GameObject focus = MapAdventuresData.GetButton(adventure);
            
            GetComponent<MapFocusOnAdventure>().Focus(focus, false);
        }
		
		public void ForceCenter(string adventure)
		{
			GameObject focus = MapAdventuresData.GetButton(adventure);

			GetComponent<MapFocusOnAdventure>().Focus( focus, true );
		}

		public void ShowEffect(string adventure)
        {
			GameObject focus = MapAdventuresData.GetButton(adventure);

			//Check for our pron adv.  Which requires more info...
			if(adventure.Contains("_pronun"))
			{
				// The base id is everything before the first "_pronun"; for example,
				// "forest_pronun2" gives "forest".
				string original_adventure = adventure.Substring(0, adventure.IndexOf("_pronun"));
				GameObject orig = MapAdventuresData.GetButton(original_adventure);

				//Find any VCJ button
				VIEW.RENRODEX.Common.Views.CommandView[] vcj_buttons = focus.GetComponentsInChildren<VIEW.RENRODEX.Common.Views.CommandView>();
				foreach(VIEW.RENRODEX.Common.Views.CommandView button in vcj_buttons)
				{
					if(button.gameObject.activeInHierarchy)
					{
						focus = button.gameObject;//use it
						break;
					}
				}

				GameObject effect = GameObject.Instantiate(pronunciationEffectPrefab);
				effect.transform.parent = focus.transform;

				effect.transform.localRotation = effectPrefab.transform.localRotation;
				effect.transform.localScale = pronunciationEffectPrefab.transform.localScale;
				// Placed at pronunciationOffset in the parent's local space, not at its origin.
				effect.transform.localPosition = pronunciationOffset;
			}
			else 
			{
	            GameObject effect = GameObject.Instantiate(effectPrefab);
	            effect.transform.parent = focus.transform;
				
				effect.transform.localRotation = effectPrefab.transform.localRotation;
				effect.transform.localScale = effectPrefab.transform.localScale;
	            // Local zero puts the effect at the button's own origin.
	            effect.transform.localPosition = Vector3.zero;
        	}
        }
    }
}
