/*
 * Test scene root that works like AdvRoot. Awake creates AdventureTestContext with manual launch,
 * and Start launches it, running AdventureTestStartCommand.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class AdventureTestRoot : ContextView
    {
        public AdventureTestRoot()
        {
			
        }

        private void Awake()
        {
            context = new AdventureTestContext(this, ContextStartupFlags.MANUAL_LAUNCH);
        }

        private void Start()
        {
            context.Launch();
        }
    }
}
