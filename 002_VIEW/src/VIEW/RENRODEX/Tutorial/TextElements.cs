/*
 * Holds references to two objects, arrowTip and arrowShaft, for other components to use.
 */
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class TextElements : MonoBehaviour
	{
		public GameObject arrowTip;
		public GameObject arrowShaft;
	}
}
