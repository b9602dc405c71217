/*
 * Adventure scene root. Awake builds AdvContext with manual launch, then Start launches it, which
 * fires the context's START command.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class AdvRoot : ContextView
    {
        public AdvRoot()
        {
        }

        private void Awake()
        {
            context = new AdvContext(this, ContextStartupFlags.MANUAL_LAUNCH);
        }

        private void Start()
        {
            context.Launch();
        }
    }
}
