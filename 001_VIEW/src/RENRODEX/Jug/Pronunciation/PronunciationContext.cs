/*
 * StrangeIoC context for the pronunciation module. On top of the JugContext bindings, it registers
 * two singletons, the quit command and the startup command.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using strange.extensions.context.api;
using VIEW.RENRODEX.Jug.Manager;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.injector.api;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class PronunciationContext : JugContext
	{
		public PronunciationContext(MonoBehaviour view) : base(view)
		{
			
		}
		
		public PronunciationContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags)
		{
			
		}

		protected override void mapBindings()
		{
			base.mapBindings();

			injectionBinder.Bind<AssetLoader>().To<AssetLoader>().ToSingleton();
			injectionBinder.Bind<PronunciationAnalytics>().To<PronunciationAnalytics>().ToSingleton();

			// Binds a cross-context config model only when none is bound yet, so an existing
			// binding is kept.
			if (injectionBinder.GetBinding<IManagerConfigModel>() == null)
			{
				injectionBinder.Bind<IManagerConfigModel>().To<ManagerConfigModel>().ToSingleton().CrossContext();
			}

			commandBinder.Bind("MODULE_MENU_EXIT").To<PronunciationQuitCommand>();
			// Once() makes the start command run a single time and then unbind.
			commandBinder.Bind(ContextEvent.START).To<PronunciationStartCommand>().Once();
		}
	}
}
