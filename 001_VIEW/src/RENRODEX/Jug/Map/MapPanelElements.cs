/*
 * Inspector references on a map panel: tween containers and a transition object; MapDexView also
 * attaches MapPanelView to this object.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapPanelElements : MonoBehaviour
	{
		public TweenContainer[] tweens;


		public GameObject transition;
	}
}
