/*
 * Defines two event name strings; the class has no state or behaviour beyond them.
 */
using System;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class VocabLabelModelEvent
	{
		public const String SELECTION_CHANGED = "SELECTION_CHANGED";
		public const String BUTTON_VISIBILITY = "BUTTON_VISIBILITY";
		public VocabLabelModelEvent ()
		{
		}

	}
}
