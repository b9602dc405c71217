/*
 * Test-mode context that adds only a START binding to the shared JugContext bindings. Launching it
 * runs AdventureTestStartCommand once, and none of AdvContext's adventure bindings exist here.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.SceneManagement;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class AdventureTestContext : JugContext
    {
        public AdventureTestContext(MonoBehaviour view) : base(view) { }

        public AdventureTestContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags) { }

        protected override void mapBindings()
        {
            base.mapBindings();

            commandBinder.Bind(ContextEvent.START).To<AdventureTestStartCommand>().Once();
        }
    }
}
