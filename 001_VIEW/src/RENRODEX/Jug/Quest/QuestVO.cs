/*
 * JSON-mapped quest definition. Its steps list starts empty and is filled by
 * QuestStepVO.ResolveData. ResolveData here picks the displayed title from the native or foreign
 * name, falling back to the other name and finally to the id.
 */
using System.Collections.Generic;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using Newtonsoft.Json;

namespace VIEW.RENRODEX.Jug.Quest {
	public class QuestVO : BaseVO {
		
		[Inject] public IQuestModel model { get; set; }
		public string title { get; set;}

		[JsonProperty(PropertyName = "title_foreign")]
		public string title_foreign { get; set; }
		[JsonProperty(PropertyName = "title_native")]
		public string title_native { get; set; }
		[JsonProperty(PropertyName = "use_native_title")]
		public bool use_native_title { get; set; }

		[JsonProperty(PropertyName = "description")]
		public string description { get; set;}
		[JsonProperty(PropertyName = "next_quest@quest")]
		public string nextQuestStr { get; set;}

		public List<string> wordsLearned { get; set;}
		public QuestVO nextQuest {get; set;}
		private string defaultQuestGrant { get; set; }
		/// <summary>
		/// The order here is the step index ActiveQuest uses for step progress.
		/// </summary>
		public List<QuestStepVO> steps { get; set; }
		[JsonProperty(PropertyName = "on_finish_actions")]
		public string onFinishActionsList { get; set; }
		[JsonProperty(PropertyName = "icon")]
		public string iconURL {get; set;}
		[JsonProperty(PropertyName = "icon_large")]
		public string iconLargeURL { get; set; }

		public QuestVO (){
			steps = new List<QuestStepVO>(); 
		}

		public override void ResolveData(){
			// Example: use_native_title true, title_native empty and title_foreign "Market" give a
			// warning and the title "Market"; with both names empty, title becomes id.
			if (use_native_title) {
				if (!string.IsNullOrEmpty(title_native)) {
					title = title_native;
				}else {
					UnityEngine.Debug.LogWarning("Quest does not have a native name: "+id);
					title = title_foreign;
				}
			}
			else
			{
				if(!string.IsNullOrEmpty(title_foreign)){
					title = title_foreign;
				}else{
					UnityEngine.Debug.LogWarning("Goal does not have a foreign name: "+id);
					title =  title_native;
				}
			}

			// Catches both names being empty, whichever branch ran.
			if(string.IsNullOrEmpty(title)){
				UnityEngine.Debug.LogWarning("Goal does not have any names set: "+id);
				title = id;
			}
		}

		public override string ToString () {
			return "[Quest id=" + id + ", description = " + description + ", onFinishActionsList = " + onFinishActionsList + "]";
		}
	}
}
