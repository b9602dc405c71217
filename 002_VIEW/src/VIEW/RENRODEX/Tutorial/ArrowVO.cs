/*
 * Per-widget arrow settings: angle is in radians, and offset scales the distance from the widget
 * centre out to its edge.
 */
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class ArrowVO
	{
		public float angle;
		public float offset;
	}
}
