using System.Collections;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common.Model;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
	/// <summary>
	/// Contract for one adventure's state, extending IBaseModel with its activity, level, scene and
	/// script data.
	/// </summary>
	public interface IAdvModel : IBaseModel
	{
		//local events
		IEventDispatcher dispatcher { get; set; }
		/// <summary>
		/// A second dispatcher, separate from the one the comment above marks for local events.
		/// </summary>
		IEventDispatcher crossDispatcher { get; set; }
		//The id for the moduleName Jug.UI, for instance.
		string moduleName { get; set; }
		string loadError { get; set; }
		//the entire collection of data...
		ActivityVO activity { get; set; }
		string id { get; set; }
		//This tracks the state of this particular model
		ActivityState activityState { get; set; }
		IGlobalStringDataProvider dataProvider {get; set; }
		bool saveOnExit { get; set;}

		//scenegraph data ...
		LevelVO level { get;set;}

		SkyboxVO skybox { get;set;}
		AssetBundle avatars {get;set;}
		string sheet { get; set;}
		string googleDoc { get; set;}

		//load queue
		Queue<LoadVO> loadQueue {get;}

		//configs
		List<ConfigDataVO> configs {get;set;}
		//labels
		List<LabelVO> labels {get;set;}
		/// <summary>
		/// A dictionary, so each label key maps to exactly one value.
		/// </summary>
		Dictionary<string, string> labelValues {get;set;}
		//actors
		List<ActorVO> actors {get;set;}
		List<ScreenDataVO> screens {get;set;}
		//goals
		List<GoalVO> goals {get;set;}
		//script
		List<ScriptElementVO> scriptElements { get;set;}
		Dictionary<string, ScriptContentVO> scriptContent { get;set;}
		List<ScriptItemVO> scriptItems { get; set; }
		List<AmbientAnimationVO> ambientAnimations { get; set; }
		/// <summary>
		/// Get-only, so completed goals are added to or removed from this one list, never swapped
		/// for another.
		/// </summary>
		List<GoalVO> completedGoals { get; }
		
		Configs configValues { get; set; }
		
		//track if our data has loaded
		bool spreadSheetLoaded { get; set; }
		bool loadingSequenceStarted { get; set; }

		GoalVO firstGoal {get;set; }
		GoalVO activeGoal {get;set; }
		GoalVO currentGoal { get; set; }
		GoalVO nextGoal { get; set; }
		//store the main char's ID
		ActorVO activeActor {get;set;}
		//store the companion's ID
		string companionId {get;set;}
		string playerActorId { get; set; }
		int totalGoals { get; set; }
		int remainingTranslates { get; set; }

		//track the character and the state and the current extraAction
		ScriptElementVO activeScriptElement { get; set; }
		float autoSaveTime {get;set;}


		//track the last lip sync			
		AudioClip lastAudio {get;set;}
		string lastFaceAnimURL { get; set; }
		ActorVO lastFaceAnimActor { get; set; }
		string animName {get;set;}
		string lastFaceAnimation {get;set;}
		bool showReplay { get; set; }
		bool showGoalIndicators { get; set; }
		bool freezeQuestions { get; set; }
		bool showingGoalsPopup { get; set; }
		bool isPlayerMoving { get; set; }
		bool freeNavEnabled { get; set; }
		bool cheatsEnabled { get; set; }
		/// <summary>
		/// A HashSet, so a boundary referenced more than once is stored once, and the set itself
		/// can't be replaced.
		/// </summary>
		HashSet<string> referencedBoundaries { get; }

		string subtitle { get; set; }
		Vector2 faceCameraPosition { get; set; }
		bool complete { get; set; }
		bool sessionFirstGoalEngaged { get; set; }

		//method to clear the state data
		void ClearState();
		ActorVO getActorByID(string id);	
		GoalVO getGoalByID(string id);
		ScriptContentVO getScriptContentByID(string id);
		ScriptItemVO getScriptItemByID(string id);
		AmbientAnimationVO getAmbientAnimationByID(string id);
		/// <summary>
		/// The goal lookups return arrays, not lists, so callers get fixed-size results.
		/// </summary>
		AmbientAnimationVO[] getAmbientAnimationsForGoal(string id);
		string getLabelValueByKey(string key);
		ScriptElementVO[] getScriptElementsForGoal(string id);

		IResourceModel resourceModel {get;set;}

		void ZeroOut ();
		void SaveActorPositions();
		void ResolveConfigs ();
	}
}
