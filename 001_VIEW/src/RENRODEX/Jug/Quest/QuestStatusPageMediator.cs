/*
 * Connects the quest status view to the quest model. On register it initialises the view, listens
 * for the model's visibility-changed event and syncs once. Syncing either shows the view, draws
 * the model's selected quest and logs the screen to both analytics services, or hides the view.
 * After a real change the mediator may also dispatch a progress-viewed event.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Quest
{
	
	public class QuestStatusPageMediator : EventMediator
	{
		[Inject]
		public QuestStatusView view { get; set; }
		[Inject]
		public IQuestModel questModel { get; set; }
		[Inject(AnalyticsServiceType.GOOGLE_ANALYTICS)]
		public IAnalyticsService analyticsService {get; set;}
		[Inject(AnalyticsServiceType.FIREBASE)]
		public IAnalyticsService firebaseAnalyticsService {get; set;}

		
		public override void OnRegister()
		{
			view.init();
			questModel.dispatcher.AddListener("QUEST_STATUS_UI_VISIBLE_CHANGED", OnQuestStatusVisible);
			UpdateView();
		}

		public override void OnRemove()
		{
			questModel.dispatcher.RemoveListener("QUEST_STATUS_UI_VISIBLE_CHANGED", OnQuestStatusVisible);
		}

		public void UpdateView()
		{
			// Showing the view needs selectedQuest to be set, since drawQuest reads it straight
			// away.
			if(questModel.questStatusVisible)
			{
				view.visible = true;
				view.drawQuest(questModel.selectedQuest);
				analyticsService.LogScreen("QuestUI");
				firebaseAnalyticsService.LogScreen("QuestUI");
			}
			else
			{
				view.visible = false;
			}
		}

		public void OnQuestStatusVisible()
		{
			// Ignoring events that don't change visibility stops the quest being redrawn and the
			// screen being logged twice.
			if(view.visible == questModel.questStatusVisible)
			{
				return;
			}
			UpdateView();
			// QUEST_PROGRESS_VIEWED goes out on this mediator's own dispatcher, and only when the
			// selected quest's progress reports it was viewed.
			if(questModel.selectedQuest.progress.ProgressViewed())
			{
				dispatcher.Dispatch("QUEST_PROGRESS_VIEWED");
			}
		}
	}
}
