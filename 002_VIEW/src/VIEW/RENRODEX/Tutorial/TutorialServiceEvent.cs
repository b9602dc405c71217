/*
 * Event names the tutorial service dispatches on its own dispatcher. There is one per highlight
 * style, sent when that style's table changes, and BLOCK_CLICKS_CHANGED comes from the blockClicks
 * setter.
 */
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class TutorialServiceEvent
	{
		public const string ARROW						= "ARROW";
		public const string PARTICLES					= "PARTICLES";
		public const string MODAL						= "MODAL";
		public const string LABEL						= "LABEL";
		public const string PRESS						= "PRESS";

		public const string BLOCK_CLICKS_CHANGED		= "BLOCK_CLICKS_CHANGED";
	}
}
