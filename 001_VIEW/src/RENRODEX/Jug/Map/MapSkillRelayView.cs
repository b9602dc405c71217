/*
 * Holds no state; MapSkillRelayMediator calls its empty init.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapSkillRelayView : View
	{		
		public void init()
		{
		}
		
	}
}
