/*
 * Builds the dependency context for the map scene. It adds the JugContext bindings, then a single
 * shared map model, then view-to-mediator pairs, then event names mapped to commands. The START
 * event runs MapStartCommand once.
 */
using strange.extensions.context.api;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Map {
	public class MapContext : JugContext {
		public MapContext(MonoBehaviour view):base(view){
		}
		
		public MapContext(MonoBehaviour view, ContextStartupFlags flags):base(view, flags){
		}

		protected override void mapBindings()
		{
			// Base bindings come first, so the shared JugContext setup is in place before the
			// map-specific bindings are added.
			base.mapBindings();

			// Every class in this context that injects IMapModel gets the same MapModel instance.
			injectionBinder.Bind<IMapModel>().To<MapModel>().ToSingleton();
			
			mediationBinder.Bind<AdventureButtonView>().To<AdventureButtonMediator>();
			mediationBinder.Bind<MapPanelView>().To<MapPanelMediator>();
			mediationBinder.Bind<MapDexView>().To<MapDexMediator>();
			mediationBinder.Bind<MapConfirmView>().To<MapConfirmMediator>();
			mediationBinder.Bind<MapNextView>().To<MapNextMediator>();
			mediationBinder.Bind<MapPrevView>().To<MapPrevMediator>();
			mediationBinder.Bind<MapSkillRelayView>().To<MapSkillRelayMediator>();
			mediationBinder.Bind<LyksRewardPopupView>().To<LyksRewardPopupMediator>();
			
			mediationBinder.Bind<MapCamView>().To<MapCamMediator>();
			mediationBinder.Bind<MapScrollView>().To<MapScrollMediator>();

			commandBinder.Bind("COMMAND_QUIT").To<MapQuitCommand>();
			commandBinder.Bind("COMMAND_LAUNCH_ADVENTURE").To<LaunchAdventureCommand>();
			commandBinder.Bind("COMMAND_SET_OBJECTIVE").To<MapSetMapCommand>();
			commandBinder.Bind("COMMAND_INIT").To<MapInitCommand>();
			commandBinder.Bind("COMMAND_NEXT_MAP").To<MapNextCommand>();
			commandBinder.Bind("COMMAND_PREV_MAP").To<MapPrevCommand>();
			commandBinder.Bind("COMMAND_DEV_LOAD_ADV_SHEET").To<DevLoadAdventureSpreadsheetCommand>();
			commandBinder.Bind("COMMAND_CHANGE_DIFFICULTY").To<ChangeDifficultyCommand>();
			// RESTART and COMMAND_QUIT run the same command.
			commandBinder.Bind("RESTART").To<MapQuitCommand>();
			// Once() limits this START binding to a single firing.
			commandBinder.Bind(ContextEvent.START).To<MapStartCommand>().Once();
		}
	}
}
