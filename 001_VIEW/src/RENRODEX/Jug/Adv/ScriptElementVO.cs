/*
 * Represents one row of an adventure script read from JSON. It holds goal and actor IDs, an action
 * name, a condition expression, up to five parameter strings and an on-complete expression.
 * ResolveData turns the goal and actor IDs into model objects after deserialization. The action
 * property builds the element's action on first read: it loads shared services into
 * ScriptActionFactory's static properties, calls Create, then injects the result; DestroyAction
 * drops it so the next read rebuilds it. Expression-based helpers check the condition and run
 * on-complete actions. Accuracy scoring is recorded once per element in persistent storage, and
 * chained helpers build elements for tests.
 */
using UnityEngine;
using System;
using strange.extensions.injector.api;
using Newtonsoft.Json;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class ScriptElementVO: BaseVO, ITestScriptElementVO
    {
        /// <summary>
        /// The goal ID as read from JSON; ResolveData looks it up and stores the result in goal.
        /// </summary>
        [JsonProperty(PropertyName = "goal@Goals")]
        public string goalStr {get; set;}

        public GoalVO goal {get; set;}

        [JsonProperty(PropertyName = "camera_position")]
        public string cameraPosition {get; set;}

        /// <summary>
        /// When the element has an actor, ResolveData changes a DEFAULT camera type to FACE.
        /// </summary>
        [JsonProperty(PropertyName = "camera_type")]
        [JsonConverter(typeof(CamTypeStringEnumConverter))]
        public CamType cameraType {get; set;}

        /// <summary>
        /// The actor ID as read from JSON; ResolveData resolves it into actor, which the factory
        /// then passes to the action's constructor.
        /// </summary>
        [JsonProperty(PropertyName = "actor@Actors")]
        public string actorStr {get; set;}

        public ActorVO actor {get; set;}

        /// <summary>
        /// The key passed to ScriptActionFactory to choose the action class.
        /// </summary>
        [JsonProperty(PropertyName = "action_name")]
        public string actionStr {get; set;}

        /// <summary>
        /// Evaluated by isValid; left empty, the element always counts as valid.
        /// </summary>
        [JsonProperty(PropertyName = "conditional_expr")]
        public string  actionConditional { get; set; }

        /// <summary>
        /// The five parameter strings reach the action in order, so param1 is index 0 in
        /// GetActionParamType.
        /// </summary>
        [JsonProperty(PropertyName = "param1")]
        public string actionParam1Str {get; set;}

        [JsonProperty(PropertyName = "param2")]
        public string actionParam2Str {get; set;}

        [JsonProperty(PropertyName = "param3")]
        public string actionParam3Str {get; set;}

        [JsonProperty(PropertyName = "param4")]
        public string actionParam4Str {get; set;}

        [JsonProperty(PropertyName = "param5")]
        public string actionParam5Str {get; set;}

        /// <summary>
        /// Evaluated by performOnCompleteActions; nothing runs when it is empty.
        /// </summary>
        [JsonProperty(PropertyName = "on_complete_actions")]
        public string onCompleteActionExpr { get; set; }

        /// <summary>
        /// Used by the action getter to fill the [Inject] members of the newly built action.
        /// </summary>
        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        /// <summary>
        /// DoExecute copies this into the "runtime.adv.disableSpeakup" global before running the
        /// action.
        /// </summary>
        [JsonProperty(PropertyName = "disable_speakup")]
        public bool disableSpeakup { get; set; }

        //Not serialized - displays model state
        public bool isComplete
        {
            get
            {
                // Kept in scalar's boolValue rather than in a field of this class.
                return scalar.boolValue;
            }

            set
            {
                scalar.boolValue = value;
            }
        }

        //Not serialized - output from actionController 
        public object actionData {get; set;}

        /// <summary>
        /// Built on first read of action and kept until DestroyAction clears it.
        /// </summary>
        private ScriptActionBase _action;
        public ScriptActionBase action
        {
            get
            {
                if (_action == null)
                {
                    // The factory reads only its static properties, so they must be assigned
                    // before Create is called.
                    ScriptActionFactory.resourceModel = resourceModel;
                    ScriptActionFactory.ee = ee;
                    ScriptActionFactory.model = model;
                    ScriptActionFactory.questModel = questModel;
                    ScriptActionFactory.dispatcher = crossContextDispatcher;
                    ScriptActionFactory.popupFactoryService = popupFactoryService;
                    ScriptActionFactory.globalsService = globalsService;
                    ScriptActionFactory.objectScaleService = objectScaleService;
                    ScriptActionFactory.stringIndirectionService = stringIndirectionService;
                    ScriptActionFactory.contextView = contextView;

                    _action = ScriptActionFactory.Create(this, actionStr,
                        actionParam1Str, actionParam2Str, actionParam3Str, actionParam4Str, actionParam5Str);

                    // Injection runs after construction because the factory only sets plain
                    // properties; members such as analytics are filled here.
                    injectionBinder.injector.Inject(_action);
                }

                return _action;
            }
        }

        /// <summary>
        /// Counts a result only while accuracy tracking is active and this element's persistent
        /// "_acc" flag is unset. The first call sets the flag, so a fail then a pass adds one wrong
        /// answer and nothing else until ClearAccuracyScore.
        /// </summary>
        public void DoAccuracyScore(bool pass)
        {
            if(model.activityState != null && model.activityState.IsAccActive() && !PersistenceModel.main.getBool(scalar.GetPersistenceId() + "_acc"))  
            {
                if(!pass)
                    model.activityState.IncTotalWrong();
                else
                    model.activityState.IncTotalCorrect();
                PersistenceModel.main.setBool(scalar.GetPersistenceId() + "_acc", true);
            }
        }
        /// <summary>
        /// Clears the persistent flag, while accuracy tracking is active, so the next
        /// DoAccuracyScore call counts again.
        /// </summary>
        public void ClearAccuracyScore()
        {
            if(model.activityState.IsAccActive())  
                PersistenceModel.main.setBool(scalar.GetPersistenceId() + "_acc", false);
        }

        /// <summary>
        /// After this, the next read of action rebuilds it, re-resolving every parameter against
        /// the current expression and model state.
        /// </summary>
        public void DestroyAction()
        {
            if (_action != null)
            {
                _action = null;
            }
        }

        /// <summary>
        /// True only when the named class is a strict subclass of ScriptActionInputBase; unknown
        /// names give false, and no action is built.
        /// </summary>
        public bool actionIsInput
        {
            get {
                bool isInput = false;
                Type actionType = ScriptActionFactory.GetTypeFromActionName(actionStr);
                if (actionType != null)
                {
                    if (actionType.IsSubclassOf(typeof(ScriptActionInputBase)))
                    {
                        return true;
                    }
                }

                return isInput;
            }
        }

        /// <summary>
        /// With no condition the element is valid; otherwise the expression's boolResult decides.
        /// </summary>
        public bool isValid
        {
            get {
                bool isValid = true;
                if (!String.IsNullOrEmpty(actionConditional))
                {
                    ExpressionResult result = ee.parse(actionConditional).execute();
                    isValid = result.boolResult;
                }
                return isValid;
            }
        }

        public void performOnCompleteActions()
        {
            if (!string.IsNullOrEmpty(onCompleteActionExpr))
            {
                ee.parse(onCompleteActionExpr).execute();
            }
        }

        //Because our script isn't actually a script but just a list with named elements,
        //these need references to goals, actors, etc that come from another list, so we
        //resolve references after serializaiton but before loading initial data model
        public override void ResolveData()
        {
            // Both lookups are by ID; actor may end up null when the element has no actor ID.
            goal = model.getGoalByID(goalStr);
            actor = model.getActorByID(actorStr);
            // Elements with an actor default to a face camera.
            if (actor != null && cameraType == global::VIEW.RENRODEX.Jug.Adv.CamType.DEFAULT)
            {
                cameraType = global::VIEW.RENRODEX.Jug.Adv.CamType.FACE;
            }
        }

        public override String ToString()
        {
            return "[ScriptElementVO goal=" + goalStr + ", actor = " + actorStr + ", action = " + actionStr + "]";
        }

        //////// TEST DSL HELPERS /////////
        public static ITestScriptElementVO Goal(string val)
        {
            // Starts a test element with its goal ID set; the other helpers chain from the
            // returned interface.
            return new ScriptElementVO()._Goal(val);
        }

        public static ITestScriptElementVO GenericChoiceCorrection(string goal, string actor, string content)
        {
            // Builds a prompt_correction element that runs under the last-incorrect condition. Its
            // params are the last incorrect index followed by the same content four times, with
            // "rewind(1)" as its on-complete expression.
            return Goal(goal).Action("prompt_correction").Conditional(SetupAdventureTestCommand.LAST_INCORRECT_CONDITION).Param(SetupAdventureTestCommand.LAST_INCORR_IDX).Param(content).Param(content).Param(content).Param(content).OnCompleteAction("rewind(1)").Actor(actor);
        }

        public static ITestScriptElementVO GenericWordScrambleCorrection(string goal, string actor, string content)
        {
            // Like GenericChoiceCorrection, but the first param is 0 and the content appears once.
            return Goal(goal).Action("prompt_correction").Conditional(SetupAdventureTestCommand.LAST_INCORRECT_CONDITION).Param(0).Param(content).OnCompleteAction("rewind(1)").Actor(actor);
        }

        private ITestScriptElementVO _Goal(string val)
        {
            goalStr = val;
            return this.store<ScriptElementVO>(this);
        }

        public ITestScriptElementVO CamPosition(string val)
        {
            cameraPosition = val;
            return this.store<ScriptElementVO>(this);
        }

        public ITestScriptElementVO CamType(CamType val)
        {
            cameraType = val;
            return this.store<ScriptElementVO>(this);
        }

        public ITestScriptElementVO Actor(string val)
        {
            actorStr = val;
            return this.store<ScriptElementVO>(this);
        }

        public ITestScriptElementVO Actor(ActorVO val)
        {
            actorStr = val.id;
            return this.store<ScriptElementVO>(this);
        }

        public ITestScriptElementVO Action(string val)
        {
            actionStr = val;
            return this.store<ScriptElementVO>(this);
        }

        public ITestScriptElementVO Conditional(string val)
        {
            actionConditional = val;
            return this.store<ScriptElementVO>(this);
        }

        public ITestScriptElementVO OnCompleteAction(string v)
        {
            onCompleteActionExpr = v;
            return this.store<ScriptElementVO>(this);
        }

        public ITestScriptElementVO Param(bool val)
        {
            // ToString gives "True" or "False", which the factory's bool.TryParse accepts.
            return Param(val.ToString());
        }

        public ITestScriptElementVO Param(int val)
        {
            return Param(val.ToString());
        }

        public ITestScriptElementVO Param(float val)
        {
            // ToString uses the current culture, while the factory parses plain float strings with
            // the invariant culture.
            return Param(val.ToString());
        }
            
        public ITestScriptElementVO Param(string val)
        {
            // Fills the first empty slot in order, so Param(0).Param("c") sets param1 to "0" and
            // param2 to "c". A sixth call changes no slot.
            if (actionParam1Str == null)
            {
                actionParam1Str = val;
            } else if (actionParam2Str == null)
            {
                actionParam2Str = val;
            } else if (actionParam3Str == null)
            {
                actionParam3Str = val;
            } else if (actionParam4Str == null)
            {
                actionParam4Str = val;
            } else if (actionParam5Str == null)
            {
                actionParam5Str = val;
            }
            return this.store<ScriptElementVO>(this);
        }
    }
}
