/*
 * Creates the QA UI context with manual launch in Awake, then launches it in Start.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;

namespace VIEW.RENRODEX.Jug.QAUI
{
	public class QAUIRoot : ContextView
	{
		void Awake()
		{
			context = new QAUIContext (this, ContextStartupFlags.MANUAL_LAUNCH);
		}

		void Start()
		{
			context.Launch ();
		}
	}
}
