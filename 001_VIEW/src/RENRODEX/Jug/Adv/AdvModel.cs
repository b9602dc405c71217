using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Quest;
using VIEW.RENRODEX.Jug.QAUI;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class AdvModel : IAdvModel, IBaseModel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AdvModel"/> class.
		/// </summary>
		public AdvModel()
		{
			// The constructor publishes itself as the static Instance, so constructing a second
			// AdvModel replaces the first for every caller that reads Instance.
			AdvModel.Instance = this;
			this.moduleName = "Adventure";

			// initialize items
			activeLabels = new HashSet<GameObject>();
			allLabels = new HashSet<GameObject>();
			referencedBoundaries = new HashSet<string>();
			labelValues = new Dictionary<string, string>();
			memStream = new MemoryStream( 200000 );
			loadQueue = new Queue<LoadVO>();
			saveOnExit = true;
			isPlayerMoving = false;
			// This setter writes straight to Globals under "runtime.adv.freeNavEnabled", so
			// constructing the model resets that global to true for everyone reading it.
			freeNavEnabled = true;

			// Runs after every field above is set, because the controller receives this model
			// during construction; injected properties are not yet assigned at this point, so
			// anything it reads from them is still null.
			AdvFiniteController.main.Initialize(this);
		}

		#region Injections

		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher crossDispatcher { get; set; }

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		/// <summary>
		/// The injection binder that helps us bind things in the context for avatars
		/// </summary>
		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		/// <summary>
		/// We need the quest model to get data, such as questions for inject references
		/// </summary>
		/// <value>The model of the quest.</value>
		[Inject]
		public IQuestModel questModel { get; set; }

		/// <summary>
		/// Expression Engine ee (pronounced "EE") provides expression parsing and execution
		/// Expressions are used to dynamically evaluate strings in reference to Goals, Actions, and Scripts
		/// </summary>
		/// <value>The expression engine.</value>
		[Inject]
		public IExpressionEngine ee { get; set; }

		[Inject]
		public IResourceModel resourceModel { get; set; }
		
		[Inject]
		public IPopupFactoryService pfs { get; set; }
		
		[Inject]
		public IGlobalVarService globSrv { get; set; }
		
		[Inject]
		public IObjectScaleService objScaleSvc { get; set; }
		
		[Inject]
		public IStringIndirectionService strIndSvc { get; set; }

		[Inject]
		public IQAUIInterfaceModel qaUIInterfaceModel { get; set; }
		
		#endregion

		public static IAdvModel Instance { get; set; }
		public VIEW.RENRODEX.Common.Model.IGlobalStringDataProvider dataProvider { get; set; }
		public string moduleName { get; set; }
		public string loadError { get; set; }
		public ActivityVO activity { get; set; }
		public string id { get; set; }
		public ActivityState activityState { get; set; }
		public string sheet { get; set; }
		public string googleDoc { get; set; }
		public bool spreadSheetLoaded { get; set; }
		public bool loadingSequenceStarted { get; set; }
		public Queue<LoadVO> loadQueue { get; set; }
		public List<ConfigDataVO> configs { get; set; }
		public List<LabelVO> labels { get; set; }
		public Dictionary<string, string> labelValues { get; set; }
		public List<ScreenDataVO> screens { get; set; }
		public List<ActorVO> actors { get; set; }
		public List<GoalVO> goals { get; set; }
		public List<ScriptElementVO> scriptElements { get; set; }
		public Dictionary<string, ScriptContentVO> scriptContent { get; set; }
		public List<ScriptItemVO> scriptItems { get; set; }
		public List<AmbientAnimationVO> ambientAnimations { get; set; }
		public bool saveOnExit { get; set; }
		

		/// <summary>
		/// List of completed goals
		/// </summary>
		public List<GoalVO> completedGoals
		{
			get
			{
				if(goals != null)
				{
					// Builds a new list on every read. It holds the goals whose isComplete is
					// true, is empty when none are complete, and is null only while goals has not
					// been loaded.
					return goals.Where(x => x.isComplete == true).ToList();
				}
				return null;
			}
		}

		#region Settings: Set by config sheet (VO driven, copies of general settings flags)

		/// <summary>
		/// The adventure wide configuration values describing at run time what level to load, skybox to show, etc
		/// </summary>
		/// <value>The config values.</value>
		public  Configs configValues { get; set; }

		#endregion Settings

		#region Avatars

		#region Companion

		/// <summary>
		/// This identifier of the actor used as the companion
		/// </summary>
		/// <value>The companion identifier.</value>
		public string companionId { get; set; }


		/// <summary>
		/// The companion gameobject (runtime reference only, cannot be serialized)
		/// </summary>
		/// <value>The companion.</value>
		public GameObject companion { get; set; }

		#endregion Companion

		#region Player

		/// <summary>
		/// The player gameobject (runtime reference only, cannot be serialized)
		/// </summary>
		/// <value>The player.</value>
		public GameObject player { get; set; }

		/// <summary>
		/// The GameObject for the male player character
		/// </summary>
		/// <value>The player male.</value>
		public GameObject playerMale { get; set; }

		/// <summary>
		/// The GameObject for the female player character
		/// </summary>
		/// <value>The player female.</value>
		public GameObject playerFemale { get; set; }

		/// <summary>
		/// The last selected player character (male or female)
		/// </summary>
		/// <value>The player actor identifier (either "player_male" or "player_female"</value>
		public string playerActorId { get; set; }

		#endregion Player

		#endregion Avatars

		#region Goals: Set by Goals sheet (VO driven, client sync state)

		/// <summary>
		/// The first goal.
		/// </summary>
		/// <value>The first goal.</value>
		public GoalVO firstGoal { get; set; }

		/// <summary>
		/// The goal at which requirements have not yet been met to progress.
		/// </summary>
		/// <value>The current goal.</value>
		public GoalVO currentGoal { get; set; }

		private GoalVO _nextGoal;
		/// <summary>
		/// Property for completing the upcoming goal.
		/// Dispatches MODEL_NEXT_GOAL_CHANGED
		/// </summary>
		/// <value>The next goal.</value>
		public GoalVO nextGoal 
		{ 
			get { return _nextGoal; } 
			set
			{
				_nextGoal = value;
				// Unlike the setters further down, this one dispatches even when the value is
				// unchanged, so assigning the same goal again still raises
				// MODEL_NEXT_GOAL_CHANGED.
				dispatcher.Dispatch("MODEL_NEXT_GOAL_CHANGED");
			}
		}

		/// <summary>
		/// The total goals loaded into this scenario (collection length of goals)
		/// </summary>
		/// <value>The total goals.</value>
		public int totalGoals { get; set; }

		/// <summary>
		/// Bool value needed to determine when user is viewing the goal popup
		/// </summary>
		/// <value><c>true</c> if showing goals popup; otherwise, <c>false</c>.</value>
		public bool showingGoalsPopup { get; set; }


		public GameObject goalsPopupGameObject { get; set; }

		public int remainingTranslates { get; set;}

		#endregion Goals

		#region Audio: Set by script items

		/// <summary>
		/// AdvModel setting for time to automatically save user progress.
		/// </summary>
		/// <value>The auto save interval in seconds.</value>
		public float autoSaveTime { get; set; } 

		private AudioClip _lastAudio;
		/// <summary>
		/// Previously played sounds from a script item.
		/// Dispatches AUDIO_CHANGED
		/// </summary>
		/// <value>The last audio.</value>
		public AudioClip lastAudio
		{
			get { return _lastAudio; }
			set
			{
				_lastAudio = value;
				// Dispatches on every assignment, including a repeat of the same clip or null, so
				// listeners can replay a sound by assigning it again.
				dispatcher.Dispatch("AUDIO_CHANGED");
			}
		}

		#endregion Audio

		#region Animation: Set by script items

		/// <summary>
		/// The last face animation url
		/// </summary>
		/// <value>The last face animation URL.</value>
		public string lastFaceAnimURL { get; set; }

		/// <summary>
		/// The last actor that last face animation url belongs to
		/// </summary>
		/// <value>The last face animation actor.</value>
		public ActorVO lastFaceAnimActor { get; set; }

		/// <summary>
		/// get the face animation
		/// </summary>
		/// <value>The face animation's name.</value>
		public string animName { get; set; }
		public string lastFaceAnimation { get; set; }

		private bool _showReplay { get; set; }
		/// <summary>
		/// When this value is true the Adventure Mod should show the replay button overlay
		/// Dispatches SHOW_REPLAY_CHANGED
		/// </summary>
		/// <value><c>true</c> if show replay; otherwise, <c>false</c>.</value>
		public bool showReplay 
		{
			get { return _showReplay; }
			set
			{
				_showReplay = value;
				// No equality check here, so assigning the current value still raises
				// SHOW_REPLAY_CHANGED.
				dispatcher.Dispatch("SHOW_REPLAY_CHANGED");
			}
		}
		#endregion Animation

		#region Camera: Set by admin (Goal indicators, triad arrows for pan).

		private bool _showGoalIndicators{ get; set; }

		/// <summary>
		/// When this value is true the Adventure Mod should show the goal indicators overlay
		/// Dispatches SHOW_GOAL_INDICATORS_CHANGED
		/// </summary>
		/// <value><c>true</c> if show goal indicators; otherwise, <c>false</c>.</value>
		public bool showGoalIndicators 
		{
			get { return _showGoalIndicators; }
			set
			{
				_showGoalIndicators = value;
				// No equality check here, so assigning the current value still raises
				// SHOW_GOAL_INDICATORS_CHANGED.
				dispatcher.Dispatch("SHOW_GOAL_INDICATORS_CHANGED");
			}
		}

		#endregion Camera


		#region Nav: Windows (may be transient in this implementation, VOs)

		/// <summary>
		/// Freezes the questions.
		/// </summary>
		/// <value><c>true</c> if freeze questions; otherwise, <c>false</c>.</value>
		public bool freezeQuestions { get; set; }

		/// <summary>
		/// Is the player moving along a path
		/// </summary>
		/// <value><c>true</c> if is player moving; otherwise, <c>false</c>.</value>
		public bool isPlayerMoving { get; set; }

		/// <summary>
		/// Set if the player is allowed to "run free"
		/// </summary>
		/// <value><c>true</c> if free nav enabled; otherwise, <c>false</c>.</value>
		public bool freeNavEnabled 
		{ 
			get
			{
				// Nothing is stored on the model itself; the value lives only in Globals, so other
				// code that writes that key changes this property as well.
				return Globals.Instance.Get<bool>("runtime.adv.freeNavEnabled");
			}
			set
			{
				Globals.Instance.Set ("runtime.adv.freeNavEnabled", value);
			}
		}

		#endregion Nav

		#region Log Popup: Settings for log popup

		/// <summary>Set to True to show the logging window</summary>
		/// <value><c>true</c> if show log window; otherwise, <c>false</c>.</value>
		public bool showLogWindow { get; set; }


		#endregion Log Popup

		#region developer controls and cheats

		/// <summary>
		/// Determines whether the console should be displayed.
		/// </summary>
		/// <value><c>true</c> if show console; otherwise, <c>false</c>.</value>
		public bool showConsole { get; set; }

		/// <summary>
		/// Determines whether cheats enabled.
		/// </summary>
		/// <value><c>true</c> if cheats enabled; otherwise, <c>false</c>.</value>
		public bool cheatsEnabled { get; set; }

		#endregion developer controls and cheats

		#region Labels: Set by label sheet, IBaseModel

		/// <summary>
		/// Collection of active labels.
		/// </summary>
		/// <value>The active labels.</value>
		public HashSet<GameObject> activeLabels { get; private set; }

		/// <summary>
		/// Collection off all labels, may not exist at any given moment
		/// Used to release references to prefabs allowing the garbage collector to remove unused resources.
		/// </summary>
		/// <value>The all labels.</value>
		public HashSet<GameObject> allLabels { get; private set; }


		/// <summary>
		/// Collection of referenced texture walls
		/// </summary>
		/// <value>The referenced boundaries.</value>
		public HashSet<string> referencedBoundaries { get; private set; }

		#endregion Labels

		#region Expression Support

		/// <summary>
		/// memStream used in the "run" expression, allows serializing/deserializing in memory
		/// </summary>
		/// <value>The mem stream.</value>
		public MemoryStream memStream { get; private set; }

		#endregion Expression Support

		#region Data Objects: Set by individual sheets

		/// <summary>
		/// Store the model for the currently loaded level
		/// Dispatches MODEL_LEVEL_CHANGED
		/// </summary>
		/// <value>The level.</value>
		public LevelVO level 
		{
			get { return _level; }
			set
			{
				if (_level == value) return;

				_level = value;
				dispatcher.Dispatch("MODEL_LEVEL_CHANGED");
			}
		}
		private LevelVO _level;

		/// <summary>
		/// Stores the model for the currently loaded skybox
		/// Dispatches MODEL_SKYBOX_CHANGED
		/// </summary>
		/// <value>The skybox.</value>
		public SkyboxVO skybox 
		{ 
			get { return _skybox; } 
			set
			{
				if (_skybox == value) return;

				_skybox = value;
				dispatcher.Dispatch("MODEL_SKYBOX_CHANGED");
			}
		}
		private SkyboxVO _skybox;

		/// <summary>
		/// The AssetBundle containing all of the avatar prefabs
		/// </summary>
		/// <value>The avatars.</value>
		public AssetBundle avatars
		{
			get { return _avatars; }
			set
			{
				if (_avatars == value) return;
				_avatars = value;
				dispatcher.Dispatch("MODEL_AVATARS_CHANGED");
			}
		}
		private AssetBundle _avatars;

		/// <summary>
		/// The current goal (should be set by the script manager when performing goal actions when the goal is valid: set by tableIds special goal within script sheet)
		/// Dispatches MODEL_GOAL_CHANGED
		/// </summary>
		/// <value>The active goal.</value>
		public GoalVO activeGoal
		{
			get { return _activeGoal; }
			set
			{
				// Goals are compared by reference, so assigning the same goal returns early: no
				// MODEL_GOAL_CHANGED is raised and the QA goal id is not refreshed.
				if (_activeGoal == value) return;
				_activeGoal = value;
				dispatcher.Dispatch("MODEL_GOAL_CHANGED");
				// The QA interface copy is updated after listeners are notified, so a listener
				// that reads qaUIInterfaceModel.goalID during the dispatch still sees the previous
				// goal's id. A null goal clears the id.
				qaUIInterfaceModel.goalID = value != null ? value.id : null;
			}
		}
		private GoalVO _activeGoal;

		/// <summary>
		/// The current actor being operated on in the current context. The meaning depends on context.
		/// Dispatches MODEL_ACTOR_CHANGED
		/// </summary>
		/// <value>The active actor.</value>
		public ActorVO activeActor
		{
			get { return _activeActor; }
			set
			{
				if (_activeActor == value) return;
				_activeActor = value;
				dispatcher.Dispatch("MODEL_ACTOR_CHANGED");
			}
		}
		private ActorVO _activeActor;

		/// <summary>
		/// The current script element being operated on in the current context. The meaning depends on context.
		/// Dispatches MODEL_SCRIPT_ELEMENT_CHANGED
		/// </summary>
		/// <value>The active script element.</value>
		public ScriptElementVO activeScriptElement
		{
			get { return _activeScriptElement; }
			set
			{
				if (_activeScriptElement == value) return;

				_activeScriptElement = value;
				dispatcher.Dispatch("MODEL_SCRIPT_ELEMENT_CHANGED");
			}
		}
		private ScriptElementVO _activeScriptElement;

		/// <summary>
		/// The current subtitle (set by a script item executing the subtitle keyword, or clearing it)
		/// Dispatches SUBTITLE_CHANGED
		/// </summary>
		/// <value>The subtitle.</value>
		public string subtitle
		{
			get { return _subtitle; }
			set
			{
				// Uses string value equality, so setting the same text again raises nothing. A
				// change between null and an empty string does count as a change and is
				// dispatched.
				if (_subtitle == value) return;

				_subtitle = value;
				dispatcher.Dispatch("SUBTITLE_CHANGED");
			}
		}
		private string _subtitle;

		/// <summary>
		/// The position that the camera is currently focused 
		/// Dispatches CAMERA_CENTER_CHANGED 
		/// </summary>
		/// <value>The face camera position.</value>
		public Vector2 faceCameraPosition
		{
			get { return _cameraCenter; }
			set
			{
				// Vector2 equality in Unity is approximate, so a tiny change in position may not
				// dispatch CAMERA_CENTER_CHANGED.
				if (_cameraCenter == value) return;

				_cameraCenter = value;
				dispatcher.Dispatch("CAMERA_CENTER_CHANGED");
			}
		}
		private Vector2 _cameraCenter = new Vector2();

		#endregion Data Objects

		#region State: Set by goal progress.

		/// <summary>
		/// Is the adventure challenge complete
		/// </summary>
		/// <value><c>true</c> if complete; otherwise, <c>false</c>.</value>
		public bool complete { get; set; }

		/// <summary>
		/// Whether the first goal has been engaged in this session.
		/// </summary>
		/// <value><c>true</c> if the first goal was engaged; otherwise, <c>false</c>.</value>
		public bool sessionFirstGoalEngaged { get; set; }

		#endregion State


		/// <summary>
		/// Gets the actor VO by identifier.
		/// </summary>
		/// <returns>The actor by identifier.</returns>
		/// <param name="id">Identifier.</param>
		public ActorVO getActorByID(string id)
		{
			// FirstOrDefault means a missing id returns null, and when ids repeat the earliest
			// entry wins. The list must have been created by ZeroOut or a load first, or this
			// throws.
			return actors.Where(x => x.id == id).FirstOrDefault();
		}

		/// <summary>
		/// Gets the goal VO by identifier.
		/// </summary>
		/// <returns>The goal by identifier.</returns>
		/// <param name="id">Identifier.</param>
		public GoalVO getGoalByID(string id)
		{
			return goals.Where(x => x.id == id).FirstOrDefault();
		}

		/// <summary>
		/// Gets the script element VOs for goal.
		/// </summary>
		/// <returns>The script elements for goal.</returns>
		/// <param name="id">Identifier.</param>
		public ScriptElementVO[] getScriptElementsForGoal(string id)
		{
			// Matches on the goal id string from the sheet rather than on the resolved goal
			// object, so it works even before ResolveAllData has run.
			return scriptElements.Where(x => x.goalStr == id).ToArray();
		}

		/// <summary>
		/// Gets the ambient animation VOs for goal.
		/// </summary>
		/// <returns>The ambient animations for goal.</returns>
		/// <param name="id">Identifier.</param>
		public AmbientAnimationVO[] getAmbientAnimationsForGoal(string id)
		{
			return ambientAnimations.Where(x => x.goalStr == id).ToArray();
		}

		/// <summary>
		/// Gets the script content VO by identifier.
		/// </summary>
		/// <returns>The script content by identifier.</returns>
		/// <param name="id">Identifier.</param>
		public ScriptContentVO getScriptContentByID(string id)
		{
			// When the id is absent the error is logged and an empty VO is returned instead of
			// null, so callers never receive null from this method. A null id throws from the
			// dictionary lookup.
			if(scriptContent.ContainsKey(id))
			{
				return scriptContent[id];
			}

			Debug.LogError("ScriptContent does not contain id: " + id);
			return new ScriptContentVO();
		}

		/// <summary>
		/// Gets the script item VO by identifier.
		/// </summary>
		/// <returns>The script item by identifier.</returns>
		/// <param name="id">Identifier.</param>
		public ScriptItemVO getScriptItemByID(string id)
		{
			return scriptItems.Where(x => x.id == id).FirstOrDefault();
		}

		/// <summary>
		/// Gets the ambient animation VO by identifier.
		/// </summary>
		/// <returns>The ambient animation by identifier.</returns>
		/// <param name="id">Identifier.</param>
		public AmbientAnimationVO getAmbientAnimationByID(string id)
		{
			return ambientAnimations.Where(x => x.id == id).FirstOrDefault();
		}

		/// <summary>
		/// Gets the label value by key.
		/// </summary>
		/// <returns>The label value by key.</returns>
		/// <param name="key">Key.</param>
		public string getLabelValueByKey(string key)
		{
			// An unknown key returns null, whereas a missing script content id returns an empty
			// object; callers must check for null here.
			if(labelValues.ContainsKey(key))
			{
				return labelValues[key];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Merges a saved model into this one; merging is not supported, so this always returns false.
		/// </summary>
		/// <returns>The state.</returns>
		/// <param name="model">Model.</param>
		public bool MergeSavedModel( object model )
		{
			return false;
		}

		/// <summary>
		/// Gets the VO by identifier.
		/// This is needed to interact with generic tables and fields
		/// </summary>
		/// <returns>The VO by identifier.</returns>
		/// <param name="tableID">Table identifier.</param>
		/// <param name="tableName">Table name.</param>
		public IBaseVO getVOByID( string tableID, string tableName )
		{
			// The table name is matched case-insensitively and accepts both singular and plural
			// forms, except scriptcontent, which accepts only the singular form. An unknown name
			// returns null, and a null name throws.
			switch(tableName.ToLower())
			{
				case "actor":
				case "actors":
					return actors.Where(x => x.id == tableID).FirstOrDefault();
				case "goal":
				case "goals":
					return goals.Where(x => x.id == tableID).FirstOrDefault();
				case "scriptcontent":
					if(scriptContent.ContainsKey(tableID))
						return scriptContent[tableID];
					else
						return null;
				case "scriptitem":
				case "scriptitems":
					return scriptItems.Where(x => x.id == tableID).FirstOrDefault();
				case "ambientanimation":
				case "ambientanimations":
					return ambientAnimations.Where(x => x.id == tableID).FirstOrDefault();
			}
			return null;
		}

		/// <summary>
		/// Resolves all data.
		/// Ensures all GameObject referencecs (goals point to button references, script elements point to avatar, etc)
		/// </summary>
		public void ResolveAllData()
		{
			// Labels, actors, screens, goals and script elements are resolved in this order, and
			// this method assumes every collection is non-null, so ZeroOut or a full load must
			// come first. A VO's ResolveData may look up other collections through this model, for
			// example an ambient animation looks up goals, actors and other animations.
			foreach(LabelVO label in labels)
			{				
				label.SetInjectedReferences(resourceModel, ee, this, questModel, pfs, globSrv, objScaleSvc, strIndSvc, contextView);
				label.ResolveData();
			}

			foreach(ActorVO actor in actors)
			{
				actor.SetInjectedReferences(resourceModel, ee, this, questModel, pfs, globSrv, objScaleSvc, strIndSvc, contextView);
				actor.ResolveData();
			}

			foreach(ScreenDataVO data in screens)
			{
				data.SetInjectedReferences(resourceModel, ee, this, questModel, pfs, globSrv, objScaleSvc, strIndSvc, contextView);
				data.ResolveData();
			}

			foreach(GoalVO goal in goals)
			{
				goal.SetInjectedReferences(resourceModel, ee, this, questModel, pfs, globSrv, objScaleSvc, strIndSvc, contextView);
				goal.ResolveData();
			}

			foreach(ScriptElementVO scriptElement in scriptElements)
			{
				scriptElement.SetInjectedReferences(resourceModel, ee, this, questModel, pfs, globSrv, objScaleSvc, strIndSvc, contextView);
				scriptElement.ResolveData();
			}

			foreach(KeyValuePair<string, ScriptContentVO> pair in scriptContent)
			{
				ScriptContentVO element = pair.Value;
				element.SetInjectedReferences(resourceModel, ee, this, questModel, pfs, globSrv, objScaleSvc, strIndSvc, contextView);
				element.ResolveData();
			}

			foreach(ScriptItemVO scriptItem in scriptItems)
			{
				scriptItem.SetInjectedReferences(resourceModel, ee, this, questModel, pfs,globSrv, objScaleSvc, strIndSvc, contextView);
				scriptItem.ResolveData();
			}

			foreach(AmbientAnimationVO anim in ambientAnimations)
			{
				anim.SetInjectedReferences(resourceModel, ee, this, questModel, pfs, globSrv, objScaleSvc, strIndSvc, contextView);
				anim.ResolveData();
			}

			// This is a second pass: the StrangeIoC injector runs on script elements only after
			// every VO of every type has resolved its data, so injected members are not available
			// inside their ResolveData.
			foreach(ScriptElementVO script in scriptElements)
			{
				injectionBinder.injector.Inject(script);
			}

		}
			

		/// <summary>
		/// Zeros out existing data before loading new data
		/// </summary>
		public void ZeroOut()
		{
			// Creates fresh empty collections rather than clearing the old ones, so any lists
			// already handed out keep their previous contents. labelValues, the label sets and
			// loadQueue are not touched here.
			configs = new List<ConfigDataVO>();
			labels = new List<LabelVO>();
			actors = new List<ActorVO>();
			goals = new List<GoalVO>();
			scriptElements = new List<ScriptElementVO>();
			scriptContent = new Dictionary<string, ScriptContentVO>();
			scriptItems = new List<ScriptItemVO>();
			ambientAnimations = new List<AmbientAnimationVO>();
			screens = new List<ScreenDataVO>();
		}

		/// <summary>
		/// Clears the state.
		/// </summary>
		public void ClearState()
		{
			// Each goal is reset before the goal count is set to zero and the mod state is
			// cleared, and actors clear their persisted state under the activity's prefix last. A
			// null activityState throws here, unlike in SaveActorPositions.
			foreach ( GoalVO goal in goals )
			{
				goal.reset(true);
			}
			activityState.SetGoalsCompleted ( 0 );
			activityState.clearModState ();

			foreach(ActorVO actor in actors)
			{
				actor.ClearState(activityState.GetPersistencePrefix());
			}
		}

		/// <summary>
		/// Saves the actor positions.
		/// </summary>
		public void SaveActorPositions()
		{
			// Returns quietly while there is no activity state or actor list, so saving can be
			// attempted before loading has finished.
			if(activityState == null || actors == null) {
				return;
			}
			foreach(ActorVO ac in actors){
				ac.SaveState(activityState.GetPersistencePrefix());
			}
		}

		/// <summary>
		/// Resolves the configs.
		/// </summary>
		public void ResolveConfigs()
		{
			foreach(ConfigDataVO config in configs)
			{
				config.SetInjectedReferences(resourceModel, ee, this, questModel, pfs, globSrv, objScaleSvc, strIndSvc, contextView);
				config.ResolveData();
			}
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="AdvModel"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="AdvModel"/>.</returns>
		public override string ToString()
		{	
			// Reports "not initialized" until a goal becomes active, even when configs and actors
			// are already loaded.
			if(activeGoal == null)
			{
				return string.Format("[AdvModel: not initialized]");
			}
			return string.Format("[AdvModel: \n\nconfigs={0}\n\nactors={1}\ngoals={2}\n\nactiveGoal={3}]", 
				string.Join(",", configs.Select(x => x.ToString()).ToArray()),
				string.Join(",", actors.Select(x => x.ToString()).ToArray()),
				string.Join(",", goals.Select(x => x.ToString()).ToArray()), 
				activeGoal);
		}
	}

	/// <summary>
	/// One row of the ambient animation sheet. Its string fields hold ids, which ResolveData turns
	/// into references to the goal, the actor and the next animation.
	/// </summary>
	public class AmbientAnimationVO : BaseVO, ITestAmbientAnimationVO
	{
		#region Properties from data sheets

		[Newtonsoft.Json.JsonProperty(PropertyName = "goal@Goals")]
		public string goalStr { get; set; }
		public GoalVO goal { get; set; }

		public string animation { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName = "actor@Actors")]
		public string actorStr { get; set;}
		public ActorVO actor { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName = "conditional_expr")]
        public string conditional { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName = "on_loop_actions")]
        public string onLoopActionExpr { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName = "animate_location")]
		public string actorLocation { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName = "next_anim")]
		public string nextAnimStr { get; set; }
		public AmbientAnimationVO nextAnim { get; set; }

		#endregion Properties from data sheets

		#region Instance level references

		public GameObject animationContractGameObject { get; set; }

		#endregion Instance level references

		/// <summary>
		/// Queries if is valid.
		/// </summary>
		/// <value><c>true</c> if is valid; otherwise, <c>false</c>.</value>
		public bool isValid
		{
			get
			{
				bool valid = true;
				// A missing or empty condition counts as valid. Otherwise the expression is run on
				// every read, and a result that is not a bool fails the cast.
				if(!string.IsNullOrEmpty(conditional))
				{
					valid = (bool) ee.parse(conditional).execute().boolResult;
				}
				return valid;
			}
		}

		/// <summary>
		/// Performs the on loop actions.
		/// </summary>
		public void performOnLoopActions()
		{
			// The loop actions run only for their side effects, and the result is ignored.
			if(!string.IsNullOrEmpty(onLoopActionExpr))
			{
				ee.parse(onLoopActionExpr).execute();
			}
		}

		/// <summary>
		/// Resolves the data.
		/// </summary>
		public override void ResolveData()
		{
			// Each lookup yields null for an unknown id. getGoalByID and getActorByID must be
			// called after their collections exist, or they throw.
			goal = model.getGoalByID(goalStr);
			actor = model.getActorByID(actorStr);
			// next_anim may name an animation that appears later in the sheet, because the lookup
			// goes through the full list rather than only the rows resolved so far.
			nextAnim = model.getAmbientAnimationByID(nextAnimStr);
		}

		#region implemented abstract members of BaseVO

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="AmbientAnimationVO"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="AmbientAnimationVO"/>.</returns>
		public override string ToString ()
		{
			return "[AmbientAnimationVO goal=" + goalStr + ", actor = " + actorStr + ", animation = " + animation + "]";
		}

		#endregion

		#region ITestAmbientAnimationVO implementation

		/// <summary>
		///     Factory method for a brand new ambient animation.
		///     Starting point for fluent manipulation. Ex: ID("TEST").Goal("TEST2").Actor("TEST3")
		/// </summary>
		/// <param name="val"></param>
		/// <returns></returns>
		public static ITestAmbientAnimationVO ID(string val)
		{
			// Each fluent step stores this instance through store<> and returns the same object,
			// so a chain such as ID("A").Goal("G") edits a single VO.
			return new AmbientAnimationVO()._ID(val);
		}
		private ITestAmbientAnimationVO _ID(string val)
		{
			id = val;
			return this.store<AmbientAnimationVO>(this);
		}

		/// <summary>
		/// Goaling the specified val.
		/// </summary>
		/// <param name="val">Value.</param>
		public ITestAmbientAnimationVO Goal(string val)
		{
			goalStr = val;
			return this.store<AmbientAnimationVO>(this);
		}

		/// <summary>
		/// Animations the name.
		/// </summary>
		/// <returns>The name.</returns>
		/// <param name="val">Value.</param>
		public ITestAmbientAnimationVO AnimationName(string val)
		{
			animation = val;
			return this.store<AmbientAnimationVO>(this);
		} 

		/// <summary>
		/// Actor the specified val.
		/// </summary>
		/// <param name="val">Value.</param>
		public ITestAmbientAnimationVO Actor(string val)
		{
			actorStr = val;
			return this.store<AmbientAnimationVO>(this);
		}

		/// <summary>
		/// Conditionals the specified val.
		/// </summary>
		/// <param name="val">Value.</param>
		public ITestAmbientAnimationVO Conditional(string val)
		{
			conditional = val;
			return this.store<AmbientAnimationVO>(this);
		}

		/// <summary>
		/// Ons the loop actions.
		/// </summary>
		/// <returns>The loop actions.</returns>
		/// <param name="val">Value.</param>
		public ITestAmbientAnimationVO OnLoopActions(string val)
		{
			onLoopActionExpr = val;
			return this.store<AmbientAnimationVO>(this);
		}

		/// <summary>
		/// Actors the location.
		/// </summary>
		/// <returns>The location.</returns>
		/// <param name="val">Value.</param>
		public ITestAmbientAnimationVO ActorLocation(string val)
		{
			actorLocation = val;
			return this.store<AmbientAnimationVO>(this);
		}

		/// <summary>
		/// Nexts the animation.
		/// </summary>
		/// <returns>The animation.</returns>
		/// <param name="val">Value.</param>
		public ITestAmbientAnimationVO NextAnimation(string val)
		{
			nextAnimStr = val;
			return this.store<AmbientAnimationVO>(this);
		}

		#endregion ITestAmbientAnimationVO implementation

	}
}
