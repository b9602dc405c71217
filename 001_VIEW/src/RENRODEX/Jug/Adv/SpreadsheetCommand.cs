using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Quest;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// COMMAND_LOAD_SPREADSHEET: downloads the adventure's data sheet (model.sheet) through
    /// ISpreadsheetDownloadService, reads its tabs (Config, Actors, Labels, Screens, Goals, Quest,
    /// ScriptElements, ScriptContent, ScriptItems, AmbientAnimations) into the model, resolves them
    /// and sends MODEL_DATA_SHEET_CHANGED, which starts the load chain. A sheet that cannot be had
    /// ends the adventure through DIE.
    /// </summary>
    public class SpreadsheetCommand : EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public ISpreadsheetDownloadService spreadsheetService { get; set; }

        [Inject]
        public ITimingService timer { get; set; }

        [Inject]
        public IQuestModel questModel { get; set; }

        private string sheet;

        public override void Execute()
        {
            sheet = model.sheet;
            if (string.IsNullOrEmpty(sheet))
            {
                Fail("no data sheet for adventure " + model.id);
                return;
            }

            Debug.Log("Adventure " + model.id + ": loading sheet " + sheet);
            timer.Start("Adventure Configs");
            Retain();
            spreadsheetService.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnSheetDownloaded);
            spreadsheetService.RequestRelativePath(sheet);
        }

        private void OnSheetDownloaded(IEvent e)
        {
            DownloadVO vo = e.data as DownloadVO;
            if (vo == null || vo.url != sheet)
            {
                return;
            }

            spreadsheetService.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnSheetDownloaded);
            timer.Stop("Adventure Configs");

            try
            {
                if (vo.www == null || !string.IsNullOrEmpty(vo.www.error))
                {
                    Fail("could not download sheet " + sheet + (vo.www != null ? ": " + vo.www.error : string.Empty));
                    return;
                }

                SpreadsheetSerializationProxy proxy;
                try
                {
                    proxy = JsonConvert.DeserializeObject<SpreadsheetSerializationProxy>(vo.www.text);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    proxy = null;
                }

                if (proxy == null)
                {
                    Fail("sheet " + sheet + " is not an adventure sheet");
                    return;
                }

                Fill(model, proxy);
                // The Quest tab: the quest the goals are steps of (PopulateQuestsCommand).
                if (proxy.Quest != null && proxy.Quest.Count > 0)
                {
                    foreach (QuestVO quest in proxy.Quest)
                    {
                        quest.ResolveData();
                    }
                    questModel.QuestList = proxy.Quest;
                }
                // The same data, as Globals keys under sheet.adventure_activities.ID.data (read by
                // ActorView, deleted by QuitCommand).
                Globals.Instance.LoadJSON(DataKey(model.id), vo.www.text);
                Apply(model, dispatcher);
            }
            finally
            {
                Release();
            }
        }

        /// <summary>
        /// Where the adventure's sheet is mirrored in Globals.
        /// </summary>
        public static string DataKey(string activityId)
        {
            return "sheet.adventure_activities." + activityId + ".data";
        }

        private void Fail(string message)
        {
            Debug.LogError("SpreadsheetCommand: " + message);
            model.loadError = "SHEET_LOAD_FAILED";
            dispatcher.Dispatch(EventManager.DIE);
        }

        /// <summary>
        /// Puts the sheet's tabs into the model; a missing tab is an empty list.
        /// </summary>
        public static void Fill(IAdvModel model, SpreadsheetSerializationProxy proxy)
        {
            model.ZeroOut();
            model.configs = proxy.Config ?? new List<ConfigDataVO>();
            model.actors = proxy.Actors ?? new List<ActorVO>();
            model.labels = proxy.Labels ?? new List<LabelVO>();
            model.screens = proxy.Screens ?? new List<ScreenDataVO>();
            model.goals = proxy.Goals ?? new List<GoalVO>();
            model.scriptElements = proxy.ScriptElements ?? new List<ScriptElementVO>();
            model.scriptItems = proxy.ScriptItems ?? new List<ScriptItemVO>();
            model.ambientAnimations = proxy.AmbientAnimations ?? new List<AmbientAnimationVO>();

            model.scriptContent = new Dictionary<string, ScriptContentVO>();
            if (proxy.ScriptContent != null)
            {
                foreach (ScriptContentVO content in proxy.ScriptContent)
                {
                    model.scriptContent[content.id] = content;
                }
            }
        }

        /// <summary>
        /// Resolves the data now in the model (configs first, then every tab), names the player,
        /// companion and first goal from the Config tab (player_actor, companion_actor,
        /// first_goal; else PLAYER, COMPANION and the first goal), clears the saved state when the
        /// adventure starts over (reset_on_start), and sends
        /// MODEL_DATA_SHEET_CHANGED. Also used by the adventure test harness, whose data is built
        /// in code.
        /// </summary>
        public static void Apply(IAdvModel model, IEventDispatcher dispatcher)
        {
            model.ResolveConfigs();
            model.configValues = new Configs(model.configs);
            ((AdvModel)model).ResolveAllData();
            // A play from the map's Play or a replay (reset_on_start) starts over from the first goal.
            if (model.activityState != null && model.dataProvider.Get<bool>(Adventure.Activities.reset_on_start))
            {
                model.ClearState();
            }

            model.playerActorId = ConfigValue(model, "player_actor") ?? "PLAYER";
            model.companionId = ConfigValue(model, "companion_actor") ?? "COMPANION";
            string first = ConfigValue(model, "first_goal");
            model.firstGoal = (first != null ? model.getGoalByID(first) : null) ?? model.goals.FirstOrDefault();
            model.totalGoals = model.goals.Count;
            model.spreadSheetLoaded = true;

            // Data built in code (the test harness) has no sheet in Globals: its ambient
            // animations are listed there as a loaded sheet would list them.
            string animationsKey = DataKey(model.id) + ".AmbientAnimations";
            if (Globals.Instance.Get(animationsKey) == null)
            {
                Globals.Instance.Set(animationsKey, new HashSet<string>(model.ambientAnimations.Select(a => a.id)));
                foreach (AmbientAnimationVO animation in model.ambientAnimations)
                {
                    Globals.Instance.Set(animationsKey + "." + animation.id + ".actor@Actors", animation.actorStr);
                }
            }

            Debug.Log("Adventure " + model.id + ": sheet read, " + model.actors.Count + " actors, " + model.goals.Count + " goals, "
                      + model.scriptElements.Count + " script elements");
            dispatcher.Dispatch("MODEL_DATA_SHEET_CHANGED");
        }

        private static string ConfigValue(IAdvModel model, string id)
        {
            ConfigDataVO entry = model.configs.FirstOrDefault(c => c.id == id);
            return entry != null && !string.IsNullOrEmpty(entry.value) ? entry.value : null;
        }
    }
}
