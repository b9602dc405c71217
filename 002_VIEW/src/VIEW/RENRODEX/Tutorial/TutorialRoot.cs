/*
 * Context root for the tutorial. Awake creates the context with manual launch, and Start launches
 * it, so launch waits until Start.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Tutorial
{
    public class TutorialRoot : ContextView
    {
        void Awake()
        {
            context = new TutorialContext(this, ContextStartupFlags.MANUAL_LAUNCH);
        }

        void Start()
        {
            context.Launch();
        }
    }
}
