/*
 * Scene entry for the autobot: Awake builds the context with manual launch and Start launches it,
 * so startup waits until Start.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Autobot
{
	public class AutobotRoot: ContextView
	{
		public AutobotRoot() 
		{
        }

		void Awake()
		{
			context = new AutobotContext(this, ContextStartupFlags.MANUAL_LAUNCH);
		}

		void Start()
		{
			context.Launch();
		}
	}
}
