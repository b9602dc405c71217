/*
 * Creates the map context in Awake with manual launch, then launches it in Start.
 */
using strange.extensions.context.impl;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Map {
	public class MapRoot : ContextView {

		void Awake()
		{
			context = new MapContext(this, strange.extensions.context.api.ContextStartupFlags.MANUAL_LAUNCH);
		}
		private void Start()
		{
			context.Launch();
		}
	}
}
