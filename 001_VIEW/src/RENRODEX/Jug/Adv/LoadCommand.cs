/*
 * Completes an adventure load. It sets music volume to zero, announces MODEL_LOAD_COMPLETE and
 * hides the loading screen. It then sets the quest icon behaviour from the configured quest mode,
 * logs load-complete analytics and starts the "Adventure Play" timer.
 */
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Quest;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class LoadCommand : strange.extensions.command.impl.EventCommand
	{
        [Inject]
        public IConfigDataService configs { get; set; }

        [Inject]
        public IQuestModel questModel { get; set; }

        [Inject]
        public IEventTimerService eventTimer { get; set; }

        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public ITimingService timer { get; set; }

        [Inject]
        public IAdvAnalyticsService analytics { get; set; }

        [Inject]
        public IGameConfigModel gameConfigModel { get; set; }

        public override void Execute()
        {
            gameConfigModel.musicVolume = 0;
            dispatcher.Dispatch(AdvEvents.MODEL_LOAD_COMPLETE);
            dispatcher.Dispatch(CommonEvent.COMMAND_HIDE_LOADING_SCREEN);
            // The icon is hidden first; ShowQuestStatus shows it again unless the quest mode is
            // NEVER.
            questModel.questIconVisible = false;

            ShowQuestStatus();

            analytics.LogEvent(AnalyticsCategories.ADVENTURE, AnalyticsActions.LOAD_COMPLETE, model.id);
            // The two timers' elapsed times are each multiplied by 1000, summed, and truncated to
            // long; for example, 4.2 and 0.8 give 5000.
            analytics.LogTiming(AnalyticsCategories.ADVENTURE, (long)(timer.GetElapsedTime("Adventure Full Load") * 1000 + timer.GetElapsedTime("Adventure Configs") * 1000), AnalyticsActions.LOAD_COMPLETE, model.id);
            analytics.LogScreen("play");

            timer.Start("Adventure Play");
        }

        private void ShowQuestStatus()
        {
            // The config value is upper-cased before being compared with QuestMode.NEVER. In that
            // mode the icon stays hidden and the status no longer pops up automatically on new
            // goals.
            if (model.configValues.questMode.ToUpper() == QuestMode.NEVER)
            {
                questModel.autoPopStatusOnNewGoal = false;
            }
            else
            {
                questModel.questIconVisible = true;
            }
        }
    }
}
