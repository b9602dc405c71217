/*
 * Strange IoC context for the QA UI module, adding its models, mediators and commands on top of
 * the JugContext bindings.
 */
using strange.extensions.context.impl;
using UnityEngine;
using strange.framework.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector;
using strange.extensions.implicitBind.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.QAUI
{
	public class QAUIContext : JugContext
	{
		public QAUIContext(MonoBehaviour view) : base(view)
		{
		}

		public QAUIContext (MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
		{
		}

		protected override void mapBindings()
		{
			base.mapBindings ();

			injectionBinder.Bind<IQAUIModel>().To<QAUIModel>().ToSingleton();

			// The interface model is bound only when no binding exists yet, and it is bound
			// cross-context, so one instance serves every context instead of being rebound.
			if(injectionBinder.GetBinding<IQAUIInterfaceModel>() == null)
			{
				// Cross context so the QA Interface can access both modules.
				injectionBinder.Bind<IQAUIInterfaceModel>().To<QAUIInterfaceModel>().ToSingleton().CrossContext();
			}


			mediationBinder.Bind<ActiveAdvInfoView>().To<ActiveAdvInfoMediator>();
			mediationBinder.Bind<AutoTestButtonView>().To<AutoTestButtonMediator>();
			// Once() drops each command binding after its first run, so the autobot and startup
			// commands execute a single time each.
			commandBinder.Bind(QAUIEvent.START_AUTOBOT).To<QAUIStartAutoBotCommand>().Once();
			commandBinder.Bind(ContextEvent.START).To<QAUIStartCommand>().Once();
		}
	}
}
