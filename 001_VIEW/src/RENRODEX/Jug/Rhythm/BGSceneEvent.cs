/*
 * Holds the string names of two model events, so senders and listeners share one spelling.
 */
using UnityEngine;

using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class BGSceneEvent
	{
		public const string MODEL_PATH_CHANGED = "MODEL_PATH_CHANGED";
		public const string MODEL_EFFECTS_CHANGED = "MODEL_EFFECTS_CHANGED";
	}
}
