/*
 * A label translation entry. ResolveData adds its id and translation to the model's label table,
 * and when an id repeats it logs an error and keeps the first value.
 */
using Newtonsoft.Json;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv{
	public class LabelVO : BaseVO {
		
		[JsonProperty (PropertyName = "translation")]
		public string translation { get; set; }
		
		public LabelVO() {}

		
		public override void ResolveData(){
			if (!model.labelValues.ContainsKey (id)) {
				model.labelValues.Add (id, translation);
			} else {
				Debug.LogError("Label: " + id + " already defined.");
			}
		}
		
		public override string ToString(){
			return "[LabelData id=" + id + ", translation = " + translation + "]";
		}
	}
}
