/*
 * Sets up the dependency-injection context for these views with the strange IoC framework. It
 * builds on the base context's bindings and adds models and services, string-keyed commands, a
 * cross-context event and pairings of views with mediators. Each service is bound only when no
 * binding for its interface exists yet, so one made earlier, such as one shared from another
 * context, is kept and not replaced. Most services are CrossContext singletons, but the image
 * precache service and the background scene model are bound only here. Commands and mediators are
 * bound with no such check.
 */
using UnityEngine;

using VIEW.RENRODEX.Tutorial;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug;

namespace VIEW.RENRODEX.Jug.Common
{
	public class JugContext: RENRODEXContext
	{
    	/// <summary>
    	/// The root view goes to the base context unchanged; no bindings are made here, since
    	/// strange calls mapBindings while the context starts up.
    	/// </summary>
    	public JugContext(MonoBehaviour view):base(view)
		{
		}
    	
    	/// <summary>
    	/// The flags let the caller control how the context starts, for example whether it maps and
    	/// launches on its own.
    	/// </summary>
    	public JugContext(MonoBehaviour view, strange.extensions.context.api.ContextStartupFlags flags):base(view, flags)
		{
		}
		
		protected override void mapBindings()
		{
			// The base bindings must come first, because the null checks below then see them, and
			// any service the base already bound is skipped.
			base.mapBindings();

            // Jugoteka model

            if(injectionBinder.GetBinding<IObjectivesModel>() == null)
            {
                // Each guarded bind makes one shared instance. CrossContext lets other contexts
                // inject that same object, and the guard stops a later context from binding a
                // second instance over it.
                injectionBinder.Bind<IObjectivesModel>().To<ObjectivesModel>().ToSingleton().CrossContext();
            }

            if(injectionBinder.GetBinding<IResourceModel>() == null)
            {
                injectionBinder.Bind<IResourceModel>().To<ResourceModel>().ToSingleton().CrossContext();
            }

            if(injectionBinder.GetBinding<IExpressionEngine>() == null)
            {
                injectionBinder.Bind<IExpressionEngine>().To<ExpressionEngine>().ToSingleton().CrossContext();
            }

            if(injectionBinder.GetBinding<IGlobalVarService>() == null)
            {
                injectionBinder.Bind<IGlobalVarService>().To<GlobalVarService>().ToSingleton().CrossContext();
            }

            if(injectionBinder.GetBinding<IObjectPacksModel>() == null)
            {
                injectionBinder.Bind<IObjectPacksModel>().To<ObjectPacksModel>().ToSingleton().CrossContext();
            }

            if(injectionBinder.GetBinding<IMiniGameDataModel>() == null)
            {
                injectionBinder.Bind<IMiniGameDataModel>().To<MiniGameDataModel>().ToSingleton().CrossContext();
            }

            if(injectionBinder.GetBinding<IStringIndirectionService>() == null)
            {
                injectionBinder.Bind<IStringIndirectionService>().To<StringIndirectionService>().ToSingleton().CrossContext();
            }

            if(injectionBinder.GetBinding<IConfigDataService>() == null)
            {
                injectionBinder.Bind<IConfigDataService>().To<ConfigDataService>().ToSingleton().CrossContext();
            }

            if(injectionBinder.GetBinding<IVocabPrefabService>() == null)
            {
                injectionBinder.Bind<IVocabPrefabService>().To<VocabPrefabService>().ToSingleton().CrossContext();
            }

            if(injectionBinder.GetBinding<IImagePrecacheService>() == null)
            {
                // Without CrossContext, this precache service and the background scene model below
                // can be injected only within this context.
                injectionBinder.Bind<IImagePrecacheService>().To<ImagePrecacheService>().ToSingleton();
            }
            if (injectionBinder.GetBinding<IBackgroundSceneModel>() == null)
            {
                injectionBinder.Bind<IBackgroundSceneModel>().To<BackgroundSceneModel>().ToSingleton();
            }
            
            if(injectionBinder.GetBinding<IGameConfigModel>() == null)
            {
                injectionBinder.Bind<IGameConfigModel>().To<GameConfigModel>().ToSingleton().CrossContext();
            }

			if(injectionBinder.GetBinding<IObjectScaleService>() == null)
			{
                injectionBinder.Bind<IObjectScaleService>().To<ObjectScaleService>().ToSingleton().CrossContext();
			}

            // Tutorial service
            if (injectionBinder.GetBinding<ITutorialService>() == null)
                injectionBinder.Bind<ITutorialService>().To<TutorialService>().ToSingleton().CrossContext();

            // Widget service
            if (injectionBinder.GetBinding<IWidgetService>() == null)
                injectionBinder.Bind<IWidgetService>().To<WidgetService>().ToSingleton().CrossContext();

            // This follows the same guarded pattern as the services above; the one-line form binds
            // a CrossContext singleton in the same way.
            if (injectionBinder.GetBinding<IProcessDataService>() == null)
                injectionBinder.Bind<IProcessDataService>().To<ProcessDataService>().ToSingleton().CrossContext();

            // Jugoteka commands
            commandBinder.Bind("COMMAND_PURCHASE").To<PurchaseCommand>();
            // Commands run when an event with exactly this string key is dispatched, so a
            // misspelled key on either side means the command never runs.
            commandBinder.Bind("COMMAND_PURCHASE_HARD_CURRENCY").To<PurchaseHardCurrencyCommand>();
            commandBinder.Bind("COMMAND_TAGS").To<ResourceTagsCommand>();
            commandBinder.Bind("COMMAND_GET_OBJECT_PACK").To<GetObjectPackCommand>();
            commandBinder.Bind("COMMAND_GET_ALL_BUNDLES").To<GetAllBundlesCommand>();
            // The key is the name of an event that says object packs have arrived, not a request,
            // so the vocab prefab update runs whenever that event is dispatched.
            commandBinder.Bind("OBJECT_PACKS_DOWNLOADED").To<UpdateVocabPrefabsCommand>();

            commandBinder.Bind("COMMAND_DOWNLOAD_BACKGROUND_IMAGE").To<DownloadBackgroundImageCommand>();
            commandBinder.Bind("COMMAND_DOWNLOAD_BACKGROUND_SCENE").To<DownloadBackgroundSceneCommand>();
            commandBinder.Bind("COMMAND_SETUP_BACKGROUND_SCENE").To<SetupBackgroundSceneCommand>();
            commandBinder.Bind("COMMAND_UNLOAD_BACKGROUND_SCENE").To<UnloadBackgroundSceneCommand>();
            commandBinder.Bind("COMMAND_UNLOAD_BACKGROUND_IMAGE").To<UnloadBackgroundImageCommand>();

            commandBinder.Bind("COMMAND_FIND_BACKGROUND_CAMERA_PATH").To<FindBackgroundCameraPathCommand>();
            commandBinder.Bind("COMMAND_FIND_BACKGROUND_EFFECTS").To<FindBackgroundEffectsCommand>();

            // These account and sign-in commands sit with the game's own commands but are bound
            // the same way, one command class per event key.
            commandBinder.Bind("COMMAND_CREATE_ACCOUNT_SUBMIT_CREDS").To<CreateAccountCommand>();
            commandBinder.Bind("COMMAND_FACEBOOK_LOGIN").To<FacebookLoginCommand>();
            commandBinder.Bind("COMMAND_GOOGLE_LOGIN").To<GoogleLoginCommand>();
            commandBinder.Bind("COMMAND_CONFIRM_SIGN_OUT").To<ConfirmSignOutCommand>();
            commandBinder.Bind("COMMAND_SIGN_OUT").To<SignOutCommand>();
            commandBinder.Bind("COMMAND_CHANGE_ACCOUNT_INFO").To<ChangeAccountInfoCommand>();

            // Tutorial commands
            commandBinder.Bind("COMMAND_CLEAR_ON_PRESS").To<ClearOnPressCommand>();
            commandBinder.Bind("TUTORIAL_BUTTON_PRESSED").To<ButtonPressCommand>();

			// Binding EXCEPTION on the cross-context bridge lets that event, when dispatched in
			// one context, reach listeners in the others. The check avoids binding it twice when
			// several contexts map their bindings.
			if(crossContextBridge.GetBinding("EXCEPTION") == null)
				crossContextBridge.Bind("EXCEPTION");
				
			// When a view of the bound type is registered, strange creates its mediator and
			// attaches it, so the mediator gets its injections and can link the view to the events
			// above.
			mediationBinder.Bind<BackgroundSceneView>().To<BackgroundSceneMediator>();
            mediationBinder.Bind<BackgroundCameraView>().To<BackgroundCameraMediator>();

			mediationBinder.Bind<ConfirmCancelView>().To<ConfirmCancelMediator>();
            mediationBinder.Bind<ChoiceWindowView>().To<ChoiceWindowMediator>();
            mediationBinder.Bind<ConfirmView>().To<ConfirmMediator>();
            mediationBinder.Bind<PopupResourceView>().To<PopupResourceMediator>();

            mediationBinder.Bind<ButtonPressView>().To<ButtonPressMediator> ();

            mediationBinder.Bind<SocialShareView>().To<SocialShareMediator>();
			mediationBinder.Bind<SocialInviteView>().To<SocialInviteMediator>();

			// Mediators are bound with no existence check, so each view type should be paired here
			// only once.
			mediationBinder.Bind<SubscriptionGroupView>().To<SubscriptionGroupMediator>();
        }
	}
}
