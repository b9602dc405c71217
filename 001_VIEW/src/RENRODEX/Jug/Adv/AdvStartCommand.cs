using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Manager;
using VIEW.RENRODEX.Jug.QAUI;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// ContextEvent.START of the adventure (once): registers the module, its console commands
    /// (AdvCommands) and the popups it opens (PopupNames), takes the activity chosen on the map
    /// (IMiniGameDataModel.activity) with its saved state (its id and active mod also go to the QA
    /// panel, IQAUIInterfaceModel), and starts loading: the activity's data sheet is looked up in
    /// the objectives (COMMAND_PROCESS_ACTIVITY_DATA) and loaded (COMMAND_LOAD_SPREADSHEET). In an
    /// adventure test (EnvModel.isAdventureTest) the sample adventure is built in code instead
    /// (COMMAND_SETUP_ADVENTURE_TEST). The model and the script verbs (AdvEEActions) are registered
    /// with the expression engine under the module's name.
    /// </summary>
    public class AdvStartCommand : EventCommand
    {
        public const string TEST_ACTIVITY = "adventureTest";

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public IMiniGameDataModel miniGameDataModel { get; set; }

        [Inject]
        public IObjectivesModel objectivesModel { get; set; }

        [Inject]
        public IModuleManagerService moduleManagerService { get; set; }

        [Inject]
        public IConsoleRegisterService consoleRegisterService { get; set; }

        [Inject]
        public EnvModel envModel { get; set; }

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        [Inject]
        public IExpressionEngine ee { get; set; }

        [Inject]
        public IAdvEEActions eeActions { get; set; }

        [Inject]
        public IPopupFactoryService popupFactoryService { get; set; }

        [Inject]
        public IManagerConfigModel managerConfigModel { get; set; }

        [Inject]
        public IQAUIInterfaceModel qaUIInterfaceModel { get; set; }

        public override void Execute()
        {
            moduleManagerService.Add(model.moduleName, contextView, dispatcher, "COMMAND_QUIT");
            consoleRegisterService.RegisterAll(new AdvCommands());
            // The popups the script opens (prompts, system messages, rhythm results, the rhythm offer).
            popupFactoryService.RegisterResource(PopupNames.SubtitlePromptPopup);
            popupFactoryService.RegisterResource(PopupNames.SystemMessageWindow);
            popupFactoryService.RegisterResource(PopupNames.RhythmResultsWindow);
            popupFactoryService.RegisterResource("AdvConfirmCancelWindow");
            // The script's expressions reach the model and the adventure verbs (rewind, ffwd,
            // popup, ...) under the module's name; QuitCommand unregisters the domain.
            ee.RegisterModel(model.moduleName, model);
            ee.RegisterExternalActions(model.moduleName, eeActions);
            // Built now so AdvVoiceAnalytics.Instance is there for the voice recorder.
            injectionBinder.GetInstance<AdvVoiceAnalytics>();
            // The menu while the adventure runs: what QuitCommand turns back off on the way out.
            managerConfigModel.enableSkillSelection = false;
            managerConfigModel.enableExitButton = true;
            managerConfigModel.enableChangeCourseButton = false;
            managerConfigModel.enableQAUIButton = true;

            if (envModel.isAdventureTest)
            {
                StartTest();
                return;
            }

            model.id = miniGameDataModel.activity;
            qaUIInterfaceModel.activityID = model.id;
            model.dataProvider = new ActivityDataProvider(Globals.Instance, model.id);
            ActivityVO activity;
            if (!string.IsNullOrEmpty(model.id) && objectivesModel.activities != null && objectivesModel.activities.TryGetValue(model.id, out activity))
            {
                model.activity = activity;
                model.activityState = new ActivityState(activity);
                qaUIInterfaceModel.modType = model.activityState.GetActiveMod();
            }
            else
            {
                Debug.LogError("Adventure: activity " + model.id + " is not in the objectives");
            }
            Debug.Log("Starting adventure " + model.id);

            if (objectivesModel.ready)
            {
                LoadSheet();
            }
            else
            {
                Retain();
                objectivesModel.dispatcher.AddListener("READY", OnObjectivesReady);
                if (!objectivesModel.loading)
                {
                    objectivesModel.LoadSheet();
                }
            }
        }

        private void OnObjectivesReady()
        {
            objectivesModel.dispatcher.RemoveListener("READY", OnObjectivesReady);
            LoadSheet();
            Release();
        }

        private void LoadSheet()
        {
            dispatcher.Dispatch("COMMAND_PROCESS_ACTIVITY_DATA");
            dispatcher.Dispatch("COMMAND_LOAD_SPREADSHEET");
        }

        private void StartTest()
        {
            model.id = TEST_ACTIVITY;
            model.dataProvider = new ActivityDataProvider(Globals.Instance, model.id);
            model.activity = new ActivityVO(TEST_ACTIVITY);
            model.activityState = new ActivityState(model.activity);
            Debug.Log("Starting the adventure test");

            model.ZeroOut();
            dispatcher.Dispatch("COMMAND_SETUP_ADVENTURE_TEST");
            SpreadsheetCommand.Apply(model, dispatcher);
        }
    }
}
