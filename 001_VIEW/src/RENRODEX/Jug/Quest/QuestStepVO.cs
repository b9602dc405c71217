/*
 * JSON-mapped definition of one quest step, tied to its quest by quest_id. ResolveData appends the
 * step to that quest's steps, which fixes the step index used by ActiveQuest. Completion lives in
 * the inherited scalar and is announced across contexts when it changes.
 */
using System;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using Newtonsoft.Json;

namespace VIEW.RENRODEX.Jug.Quest {
	[Serializable]
	public class QuestStepVO : BaseVO {
		[Inject] public IQuestModel model { get; set; }

		[JsonProperty(PropertyName = "description@string")]
		public string descriptionStr { get; set; }

		public string description {
			get {
				return getParsedLinkExprString(descriptionStr + "@string");
			}
		}

		[JsonProperty(PropertyName = "requirement")]
		public string requirementsStr { get; set; }

		[NonSerialized]
		private List<BaseExpression> _requirements;
		public List<BaseExpression> requirements {
			get {
				return _requirements;
			}

			set {
				_requirements = value;
			}
		}

		[JsonProperty(PropertyName = "on_finish_actions")]
		public string onFinishActionsList { get; set; }

		[JsonConverter(typeof(BoolConverter))]
		[JsonProperty(PropertyName = "on_complete_popup")]
		public bool displayMilestonePopupOnComplete { get; set; }

		[JsonProperty(PropertyName = "quest_id")]
		public string questId { get; set; }

		public void performOnFinishActions () {
			// Null or empty action text does nothing; otherwise the whole list is parsed and run
			// in one go.
			if(!string.IsNullOrEmpty(onFinishActionsList)){
				ee.parse(onFinishActionsList).execute();
			}
		}

		public bool isStarted { get; set; }

		public bool isComplete {
			get {
				return scalar.boolValue;
			}

			set {
				// Dispatches only on a real change, with the step itself as data.
				if(scalar.boolValue != value){
					scalar.boolValue = value;
					
					crossContextDispatcher.Dispatch (QuestEvent.MODEL_QUEST_STEP_COMPLETED, this);
				}
			}
		}

		public bool requirementsMet {
			get {
				// Only a result with no voResult and a false boolResult fails; any result carrying
				// a voResult passes, and an empty list passes.
				foreach (BaseExpression expression in requirements) {
					ExpressionResult er = expression.execute();

					if(er.voResult == null){
						if(er.boolResult == false)
							return false;
					}
				}

				return true;
			}
		}

		public override void ResolveData () {
			// Throws KeyNotFoundException if questId is not in Quests; QuestModel.ResolveAllData
			// sets model just before this call.
			model.Quests[questId].steps.Add(this);
		}

		public override string ToString () {
			return "[QuestStep id=" + id + ", description = " + description + ", requirements = " + requirementsStr + ", onFinishActionsList = " + onFinishActionsList + "]";
		}
	}
}
