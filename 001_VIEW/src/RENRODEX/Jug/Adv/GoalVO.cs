/*
 * A goal, loaded from data or built fluently, that links to its cast of actors, its ordered script
 * elements and an optional next goal. ResolveData turns the string fields into object references
 * through the model, so actors, goals and script elements must already be in the model when it
 * runs. Completion is derived from the script elements, and reset rewinds both the elements and
 * the element index.
 */
using Newtonsoft.Json;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv{
	public class GoalVO : BaseVO, ITestGoalVO {

		public GoalVO(){
			skipGoal = false;
		}

		public string name_foreign { get; set; }
		public string name_native { get; set; }
		public string location { get; set; }
		
		
		
		
		
		[JsonProperty (PropertyName = "cast@Actors")]
		public string castList { get; set; }
		/// <summary>
		/// Maps each resolved actor to its skin name, or to null when no skin is given.
		/// </summary>
		public Dictionary<ActorVO,string> cast { get; set; }
		
		[JsonProperty (PropertyName = "on_complete_actions")]
		public string onCompleteActions { get; set; }
		
		[JsonProperty (PropertyName = "on_complete_disable")]
		[JsonConverter(typeof(BoolConverter))]
		public bool disableOnComplete{ get; set; }
		
		[JsonProperty (PropertyName = "on_complete_next_goal")]
		public string nextGoalStr { get; set; }
		public GoalVO nextGoal { get; set; }
		
		public string boundary{ get; set; }
		public bool skipGoal { get; set; }
		
		/// <summary>
		/// The element index is kept in the shared scalar's value, next to the id.
		/// </summary>
		public int currentScriptElementIndex { get{return scalar.value;} set{ scalar.value = value;} }
		public ScriptItemVO currentItemTrigger { get; set; }

		public List<ScriptElementVO> scriptElements { get; set; }

		public bool isComplete{
			get{
				// True when every script element is complete, and also true when there are none.
				// scriptElements must already be filled by ResolveData.
				return scriptElements.All(x=>x.isComplete);
			}
			set{
				foreach (ScriptElementVO sevo in scriptElements) {
					sevo.isComplete = value;
				}
			}
		}

		/// <summary>
		/// Marks every element incomplete, clears their accuracy scores if asked to, then moves
		/// back to the first element.
		/// </summary>
		public void reset(bool clearAccuracyScore){
			foreach (ScriptElementVO sevo in scriptElements) {
				sevo.isComplete = false;
				if(clearAccuracyScore){
					sevo.ClearAccuracyScore();
				}
			}
			currentScriptElementIndex = 0;
		}
		
		
		public void performOnCompleteActions(){
			if (!string.IsNullOrEmpty (onCompleteActions)){
				ee.parse(onCompleteActions).execute(ExpressionOptions.ANY);
			}
		}

		/// <summary>
		/// First builds the state key prefix from the active mod, or "NORMAL" when there is no
		/// activity state, followed by the model id. The same prefix is copied to each script
		/// element further down.
		/// </summary>
		public override void ResolveData(){

			
			//update state key
			scalar.statePrefix = ((model.activityState != null ? model.activityState.GetActiveMod () : "NORMAL") + model.id);
			
			//actors
			
			List<string> castStrList = new List<string>();
			if (castList != null) {
				// Ids may be separated by commas, spaces or semicolons; for example "A, B;C" gives
				// A, B and C.
				castStrList.AddRange(castList.Split(new char[]{',',' ',';'}, System.StringSplitOptions.RemoveEmptyEntries));
			}
			
			cast = new Dictionary<ActorVO,string>();
			
			if(castStrList.Count > 0){
				for (int i = 0; i < castStrList.Count; i++) {
					string actorId = castStrList[i];
					string actorSkin = null;
					// An entry such as "A(skin2)" splits into actor id "A" and skin "skin2". An
					// entry without parentheses keeps a null skin.
					if(actorId.Contains("(")){
						string[] actorTokens = actorId.Split(new string[]{"(",")"}, System.StringSplitOptions.RemoveEmptyEntries);
						actorId = actorTokens[0];
						actorSkin = actorTokens[1];
					}
					
					var actor = model.getActorByID(actorId);
					if (actor != null){
						// Dictionary.Add throws if the same actor appears twice in the cast
						// string.
						cast.Add(actor, actorSkin);
					} else {
						Debug.LogWarning("Could not find ActorVO for ID: " + actorId + " - were Actors parsed before Goals?");
					}
				}
			}
			
			//next goal
			if(!string.IsNullOrEmpty(nextGoalStr)){
				nextGoal = model.getGoalByID(nextGoalStr);
			}

			if (string.IsNullOrEmpty(id)) {
                Debug.LogError("GOAL MISSING ID. Is there a stray string in the data sheet? " + this.ToString());
			}

			// Script elements are matched on goal id and kept in the order the model holds them.
			scriptElements = model.scriptElements.Where(x=>x.goalStr == id).ToList();

			int index = 0;
			foreach (ScriptElementVO sevo in scriptElements) {
				index++;
				// Ids are renumbered from 1 on each resolve; goal G1 gives G1_SE_1, G1_SE_2 and so
				// on.
				sevo.id = id + "_SE_" + index;
				sevo.scalar.statePrefix = scalar.statePrefix;
			}

			// Clamps a restored index to the last element. With no elements the index becomes -1.
			if (currentScriptElementIndex >= scriptElements.Count){
				currentScriptElementIndex = scriptElements.Count - 1;
			}
		}
		
		public override string ToString(){
			return "[GoalVO id=" + id + ", name_foreign = " + name_foreign + ", name_native = " + name_native + ", location = " + location +  ", cast = " + castList + ", next = " + nextGoalStr + "]";
		}
		
		public static ITestGoalVO ID(string id) {
			return (new GoalVO())._ID(id);
		}

		ITestGoalVO _ID(string id) {
			this.id = id;
			return store(this);
		}

		public ITestGoalVO Location(string val) {
			location = val;
			return store(this);
		}

		public ITestGoalVO NameNative(string val) {
			name_native = val;
			return store(this);
		}

		public ITestGoalVO NameForeign(string val) {
			name_foreign = val;
			return store(this);
		}


		public ITestGoalVO Cast(string val) {
			castList = val;
			return store(this);
		}

		public ITestGoalVO OnCompleteActions(string val) {
			onCompleteActions = val;
			return store(this);
		}
		
		public ITestGoalVO DisableOnComplete(bool val) {
			disableOnComplete = val;
			return store(this);
		}
		
		public ITestGoalVO NextGoal(string val) {
			nextGoalStr = val;
			return store(this);
		}
	}
}
