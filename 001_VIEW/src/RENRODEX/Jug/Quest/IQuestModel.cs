using UnityEngine;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Quest{
	/// <summary>
	/// Quest Model Interface for the Quest Model Data
	///
	/// Responsible for storing, retrieving, sorting and modifing data
	/// It is dumb and responds to passive requests from the Mediators
	/// </summary>
	public enum QuestState
	{
		/// <summary>
		/// Implicit values run from NotAquired = 0 to Rewarded = 5; reordering the members changes
		/// any state stored as an int.
		/// </summary>
		NotAquired,
		New,
		InProgress,
		Updated,
		FinishedNotRewarded,
		Rewarded
	}

	public interface IQuestModel{
		IEventDispatcher dispatcher { get; }
		string moduleName { get; set; }
		/// <summary>
		/// Quests is keyed by string, and QuestList holds QuestVOs too.
		/// </summary>
		Dictionary<string, QuestVO> Quests { get; set; }
		List<QuestVO> QuestList { get; set; }

		Dictionary<string, ActiveQuest> active { get; set; }

		/// <summary>
		/// Get-only, unlike Quests and QuestList, which can be replaced.
		/// </summary>
		List<QuestStepVO> QuestSteps { get; }

		void AddQuestVO (QuestVO q);


		void grantQuest(string questId);

		void ResolveAllData ();

		ActiveQuest selectedQuest { get; set; }

		ActiveQuestStep getActiveQuestStep(string id);

		/// <summary>
		/// Clear and ClearState are separate reset methods.
		/// </summary>
		void Clear();

		bool questStatusVisible { get; set; }
		bool questIconVisible { get; set; }
		bool autoPopStatusOnNewGoal { get; set; }
		bool showGoalStatusAsGreyUntilAGoalisComplete { get; set; }

		void ClearState ();

	}

}
