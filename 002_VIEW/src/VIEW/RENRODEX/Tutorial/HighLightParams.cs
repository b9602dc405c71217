/*
 * Bundles a highlight style, its target widget and an untyped settings object into one value.
 */
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class HighLightParams
	{
		public HighlightStyle style;
		public UIWidget button;
		public object data;
	}
}
