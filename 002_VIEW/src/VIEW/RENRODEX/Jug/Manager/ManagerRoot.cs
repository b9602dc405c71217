/*
 * Unity entry point for the manager context: it creates the context in Awake with manual launch,
 * then launches it in Start, which runs after Awake.
 */
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.context.impl;

using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;


namespace VIEW.RENRODEX.Jug.Manager

{
    public class ManagerRoot : ContextView
    {

        void Awake()
        {
            context = new ManagerContext(this, ContextStartupFlags.MANUAL_LAUNCH);
        }

        void Start()
        {
            context.Launch();
        }

    }
}
