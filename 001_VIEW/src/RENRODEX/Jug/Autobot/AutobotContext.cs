/*
 * Context for the autobot scene. It keeps all JugContext bindings, then adds a singleton
 * IAutobotModel, binds the WAIT_TIME, WAIT_MODULE, WAIT_WIDGET and PRESS events to their commands,
 * and runs AutobotStartCommand when the context starts.
 */
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.framework.api;
using strange.framework.impl;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Autobot
{
	public class AutobotContext: JugContext
	{
		public AutobotContext(MonoBehaviour view) : base(view)
		{
        }

		public AutobotContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
		{
        }

		protected override void mapBindings()
		{
			// Base bindings come first, so the autobot bindings are added on top of them.
			base.mapBindings();
			injectionBinder.Bind<IAutobotModel>().To<AutobotModel>().ToSingleton();
			commandBinder.Bind("WAIT_TIME").To<WaitTime>();
			commandBinder.Bind("WAIT_MODULE").To<WaitModule>();
			commandBinder.Bind("WAIT_WIDGET").To<WaitWidget>();
			commandBinder.Bind("PRESS").To<Press>();
			// Once removes the binding after it fires, so the start command runs a single time.
			commandBinder.Bind(ContextEvent.START).To<AutobotStartCommand>().Once();
		}
   	}
}
