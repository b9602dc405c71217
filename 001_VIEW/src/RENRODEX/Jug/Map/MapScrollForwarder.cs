/*
 * Receives NGUI drag messages by method name and passes them to the static MapScrollView.scroller;
 * it does nothing until one has been set.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapScrollForwarder : View
	{
		private void OnDragEnd()
		{
			if (MapScrollView.scroller != null)
				MapScrollView.scroller.OnDragEnd();
		}
		
		private void OnDrag(Vector2 v)
		{
			if (MapScrollView.scroller != null)
				MapScrollView.scroller.OnDrag(v);
		}
	}
}
