/*
 * A cage marker named by id; DisableColliders deactivates its whole GameObject.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class CageView : View
	{
		public string id;

		public void init()
		{
		}
		
		public void DisableColliders()
		{
			gameObject.SetActive (false);
		}

	}
}
