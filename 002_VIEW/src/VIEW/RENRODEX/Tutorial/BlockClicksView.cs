/*
 * Holds one blocker object whose active state SetBlocking switches on or off. init does nothing.
 */
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class BlockClicksView : View
	{
		public GameObject blocker;

		public void init()
		{

		}

		public void SetBlocking(bool block)
		{
			NGUITools.SetActive(blocker, block);
		}
	}
}
