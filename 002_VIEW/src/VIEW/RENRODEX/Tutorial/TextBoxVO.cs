/*
 * Settings for a LABEL highlight built by TextCommand: the text, an angle in radians and an
 * offset. The angle and offset stay zero when not given.
 */
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class TextBoxVO
	{
		public string text;
		public float angle;
		public float offset;
	}
}
