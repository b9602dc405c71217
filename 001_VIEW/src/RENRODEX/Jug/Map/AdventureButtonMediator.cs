/*
 * Connects one map adventure button view to the objectives model. On registration it initialises
 * the view, listens to the view's events and to model events, and refreshes once. Each refresh
 * hides the button unless its adventure is a known activity; otherwise it sets the view state and
 * points the data provider paths at that activity's id. Presses become shell commands. OnRemove
 * undoes the listeners and unregisters the button widget if one was registered.
 */
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Views;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Tutorial;

namespace VIEW.RENRODEX.Jug.Map
{
	public class AdventureButtonMediator : EventMediator
	{
		[Inject]
		public AdventureButtonView view { get; set; }

		[Inject]
		public IObjectivesModel objectivesModel { get; set; }

		[Inject]
		public IWidgetService widgetService { get; set; }

		/// <summary>
		/// Set only by OnRegisterButton. It stays null until the view dispatches REGISTER_BUTTON,
		/// and OnRemove checks it before unregistering.
		/// </summary>
		private string registeredButtonName = null;

		private UIWidget button = null;

		public override void OnRegister()
		{
			// init runs before any listener is added and before the first refresh, so no handler
			// calls into an uninitialised view.
			view.init();

			view.dispatcher.AddListener(AdventureButtonView.CHANGED, OnAdventureChanged);
			view.dispatcher.AddListener(AdventureButtonView.REGISTER_BUTTON, OnRegisterButton);
			view.dispatcher.AddListener(AdventureButtonView.PRESSED, OnPressed);

			objectivesModel.dispatcher.AddListener("READY", OnActivitiesChanged);

			dispatcher.AddListener("MODEL_PURCHASE_COMPLETE", OnActivitiesChanged);
			dispatcher.AddListener("MODEL_ACTIVITY_CHANGED", OnActivitiesChanged);
			dispatcher.AddListener("MODEL_RESOURCE_CHANGED", onResourceChanged);

			// The first refresh is needed so the button shows the current state even if no model
			// event fires later.
			OnActivitiesChanged();
		}

		/// <summary>
		/// Removes the same listeners OnRegister added, so no handler calls into the view after it
		/// is removed.
		/// </summary>
		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(AdventureButtonView.CHANGED, OnAdventureChanged);
			view.dispatcher.RemoveListener(AdventureButtonView.REGISTER_BUTTON, OnRegisterButton);
			view.dispatcher.RemoveListener(AdventureButtonView.PRESSED, OnPressed);

			objectivesModel.dispatcher.RemoveListener("READY", OnActivitiesChanged);

			dispatcher.RemoveListener("MODEL_PURCHASE_COMPLETE", OnActivitiesChanged);
			dispatcher.RemoveListener("MODEL_ACTIVITY_CHANGED", OnActivitiesChanged);
			dispatcher.RemoveListener("MODEL_RESOURCE_CHANGED", onResourceChanged);

			if (!string.IsNullOrEmpty(registeredButtonName))
			{
				widgetService.Remove(registeredButtonName, button);
			}
		}

		private void OnAdventureChanged()
		{
			OnActivitiesChanged();
		}

		private void OnActivitiesChanged()
		{
			// Hides the button when it names no adventure or names one that the objectives model
			// doesn't list.
			if (string.IsNullOrEmpty(view.adventure) || !objectivesModel.activities.ContainsKey(view.adventure))
			{
				view.SetVisible(false);
				return;
			}

			view.SetVisible(true);

			ActivityVO activityVO = objectivesModel.activities[view.adventure];
			view.setState(new ActivityState(activityVO));

			// Every path is keyed by the activity id. For id a1, the progress path is
			// progress.activities.a1 and the sheet path is sheet.activities.a1.
			Dictionary<string, string> properties = new Dictionary<string, string>
				{
						{"progress", "progress.activities."+activityVO.id},
						{"sheet", "sheet.activities."+activityVO.id},
						{"state", "state.activities."+activityVO.id},
						{"runtime", "runtime.activities."+activityVO.id}
				};

			Util.SetDataProviderParent(gameObject, properties);

		}

		/// <summary>
		/// A tap selects the button's activity: an adventure (map_select) or the pronunciation
		/// node after one (map_select_pronun).
		/// </summary>
		private void OnPressed()
		{
			string adventure = view.adventure;
			// The suffix is cut off before the id is passed on. With suffix S, the adventure advS
			// runs "map_select_pronun adv".
			if (adventure.EndsWith(SelectPronunciationCommand.SUFFIX))
			{
				ShellExecuter.Instance.Execute("map_select_pronun " + adventure.Substring(0, adventure.Length - SelectPronunciationCommand.SUFFIX.Length));
			}
			else
			{
				ShellExecuter.Instance.Execute("map_select " + adventure);
			}
		}

		private void onResourceChanged()
		{
			OnActivitiesChanged();
		}

		/// <summary>
		/// Only the last registration is remembered, and OnRemove removes only that name and
		/// widget.
		/// </summary>
		private void OnRegisterButton(IEvent evt)
		{
			registeredButtonName = "map_button_" + evt.data;

			button = view.elements.button.gameObject.GetComponent<UIWidget>();

			widgetService.Add(registeredButtonName, button);
		}
	}
}
