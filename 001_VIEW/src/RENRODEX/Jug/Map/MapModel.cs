/*
 * Holds the map's state and announces changes through the injected dispatcher. Setting map or
 * replacing the adventures raises a model event. PostConstruct and Deconstruct add and remove the
 * MODULE_FOCUSED listener as a pair. UpdateHighlight reads the globals and either sends a focus
 * shell command or stores which adventure is highlighted.
 */
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapModel : IMapModel
	{
		[Inject]
		public IEventDispatcher dispatcher { get; set; }

		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher ctxDispatcher { get; set; }

		public string moduleName { get; set; }
		public List<string> adventures { get; private set; }


		public string objective { get; set; }

		public int index { get; set; }

		private string _map;
		public string map {

			get { return _map; }
			// Every assignment dispatches MODEL_MAP_CHANGED, even when the value is unchanged.
			set {
				_map = value;
				dispatcher.Dispatch("MODEL_MAP_CHANGED");
			}
		}

		public string nextObjective { get; set; }

		public string prevObjective { get; set; }

		public MapModel()
		{
			moduleName = "Map";
			adventures = new List<string>();
		}

		/// <summary>
		/// The list is cleared and refilled in place, so any reference to adventures sees the new
		/// contents.
		/// </summary>
		public void SetAdventures(IEnumerable<string> collection)
		{
			adventures.Clear();
			adventures.AddRange(collection);
			dispatcher.Dispatch("MODEL_ADVENTURES_CHANGED");
		}

		private void OnFocus()
		{
			PostOffice.Instance.Process("map");
		}

		[PostConstruct]
		public void PostConstruct()
		{
			ctxDispatcher.AddListener("MODULE_FOCUSED", OnFocus);
		}

		[Deconstruct]
		public void Deconstruct()
		{
			ctxDispatcher.RemoveListener("MODULE_FOCUSED", OnFocus);
		}


		public void UpdateHighlight()
		{
			string skillLevel = Globals.Instance.Get<string>("prefs.skillLevel");

			// Each lookup keys the next one: the skill level selects the objective, and the
			// objective selects its activity list.
			string objective = Globals.Instance.Get<string>("sheet.skill_level." + skillLevel + ".objectives");

			List<string> availableAdventures = Globals.Instance.Get<List<string>>("sheet.objectives." + objective + ".@activities");

			string lastPlayed = Globals.Instance.Get<string>("progress.effects.lastPlayed");

			string resumeMode = Globals.Instance.Get<string>("sheet.config.map_resume_focus.value");

			switch (resumeMode)
			{
				case "last_played":
					if (string.IsNullOrEmpty(lastPlayed))
					{
						// When nothing was played yet, the focus command uses new_user_adv.
						lastPlayed = "new_user_adv";
					}
					ShellExecuter.Instance.Execute("map_focus " + lastPlayed + " true");
					break;

				default:
					// If lastPlayed isn't in the list, the scan starts at the first adventure.
					if (availableAdventures.Contains(lastPlayed))
					{
						HighlightFromAdventure(availableAdventures, availableAdventures.IndexOf(lastPlayed));
					}
					else
					{
						HighlightFromAdventure(availableAdventures, 0);
					}
					break;
			}
		}

		private void
			HighlightFromAdventure(List<string> adventures, int index)
		{
			// Walks forward and highlights the first adventure whose successor is unavailable, or
			// else the final one. For [a,b,c] from 0, with b available and c not, b is
			// highlighted. An empty list sets nothing.
			for (int i = index; i < adventures.Count; i++)
				{
					//  if it's the last one or the rest are unavailable highlight this one
					if (i == adventures.Count - 1)
					{
						Globals.Instance.Set("progress.effects.highlighted", adventures[i]);
						break;
					}

					if (!Globals.Instance.Get<bool>("progress.activities." + adventures[i + 1] + ".available"))
					{
						Globals.Instance.Set("progress.effects.highlighted", adventures[i]);
						break;
					}
				}
		}
	}
}
