namespace VIEW.RENRODEX.Jug.FTM
{
	using UnityEngine;
	using VIEW.RENRODEX.Jug.Common;
	using strange.extensions.context.api;

	/// <summary>
	/// First time menu context.
	/// </summary>
	public class FTMContext : JugContext
	{
		/// <summary>
		/// Constructs a new instance of FTMContext. FTMContext is the Entry point for the FTM application.
		/// </summary>
		/// <param name="view">View.</param>
		public FTMContext(MonoBehaviour view) : base(view){}
		/// <summary>
		/// FTMRoot uses this overload with MANUAL_LAUNCH.
		/// </summary>
		public FTMContext(MonoBehaviour view, ContextStartupFlags flags) : base(view, flags){}
		
		/// <summary>
		/// Maps the bindings.
		/// </summary>
		protected override void mapBindings()
		{
			// Base bindings come first so the FTM bindings can use them.
			base.mapBindings();
			
			//Models
			injectionBinder.Bind<IFTMModel>().To<FTMModel>().ToSingleton();
			
			//Events
			commandBinder.Bind (FTMEvent.COMMAND_QUIT).To<FTMQuitCommand>();
			commandBinder.Bind (FTMEvent.COMMAND_SETUP_MENU).To<FTMSetupCommand>();
			
			// Once ensures the start command only handles the first START event.
			commandBinder.Bind (ContextEvent.START).To<FTMStartCommand> ().Once ();
		}

	}
}
