/*
 * One line of script content. It holds text, audio and face-animation entries in the instructed
 * language and in a native translation, each in four variants for a male or female speaker and
 * addressee. It is loaded from JSON or built with chained calls, and each call stores it again so
 * the model's scriptContent dictionary stays current. ResolveData links the addressee actor and
 * evaluates bracketed expressions in the text fields. The getContent methods then pick a variant
 * by gender or, without gender, the first variant that is not empty.
 */
using Newtonsoft.Json;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv{
	public class ScriptContentVO : BaseVO, ITestScriptContentVO {
		
		public ScriptContentVO() {}


		
		/// <summary>
		/// Property names follow the pattern baseName_suffix_variant, where the variant is SM or SF
		/// for the speaker followed by AM or AF for the addressee. getContent rebuilds these names
		/// to find the properties by reflection, so renaming any of them breaks lookup.
		/// </summary>
		[JsonProperty (PropertyName = "text_IL_spkr_male_to_addressee_male")]
		public string text_IL_SMAM { get; set; }
		[JsonProperty (PropertyName = "text_IL_spkr_male_to_addressee_female")]
		public string text_IL_SMAF { get; set; }
		[JsonProperty (PropertyName = "text_IL_spkr_female_to_addressee_male")]
		public string text_IL_SFAM { get; set; }
		[JsonProperty (PropertyName = "text_IL_spkr_female_to_addressee_female")]
		public string text_IL_SFAF { get; set; }
		
		[JsonProperty (PropertyName = "audio_IL_spkr_male_to_addressee_male")]
		public string audio_IL_SMAM { get; set; }
		[JsonProperty (PropertyName = "audio_IL_spkr_male_to_addressee_female")]
		public string audio_IL_SMAF { get; set; }
		[JsonProperty (PropertyName = "audio_IL_spkr_female_to_addressee_male")]
		public string audio_IL_SFAM { get; set; }
		[JsonProperty (PropertyName = "audio_IL_spkr_female_to_addressee_female")]
		public string audio_IL_SFAF { get; set; }
		
		[JsonProperty (PropertyName = "face_anim_IL_spkr_male_to_addressee_male")]
		public string faceAnim_IL_SMAM { get; set; }
		[JsonProperty (PropertyName = "face_anim_IL_spkr_male_to_addressee_female")]
		public string faceAnim_IL_SMAF { get; set; }
		[JsonProperty (PropertyName = "face_anim_IL_spkr_female_to_addressee_male")]
		public string faceAnim_IL_SFAM { get; set; }
		[JsonProperty (PropertyName = "face_anim_IL_spkr_female_to_addressee_female")]
		public string faceAnim_IL_SFAF { get; set; }
		
		
		
		/// <summary>
		/// The L1 fields hold the native translation and are chosen by the NATIVE_TRANSLATION media
		/// types.
		/// </summary>
		[JsonProperty (PropertyName = "text_L1_translation_spkr_male_to_addressee_male")]
		public string text_L1_SMAM { get; set; }
		[JsonProperty (PropertyName = "text_L1_translation_spkr_male_to_addressee_female")]
		public string text_L1_SMAF { get; set; }
		[JsonProperty (PropertyName = "text_L1_translation_spkr_female_to_addressee_male")]
		public string text_L1_SFAM { get; set; }
		[JsonProperty (PropertyName = "text_L1_translation_spkr_female_to_addressee_female")]
		public string text_L1_SFAF { get; set; }
		
		[JsonProperty (PropertyName = "audio_L1_translation_spkr_male_to_addressee_male")]
		public string audio_L1_SMAM { get; set; }
		[JsonProperty (PropertyName = "audio_L1_translation_spkr_male_to_addressee_female")]
		public string audio_L1_SMAF { get; set; }
		[JsonProperty (PropertyName = "audio_L1_translation_spkr_female_to_addressee_male")]
		public string audio_L1_SFAM { get; set; }
		[JsonProperty (PropertyName = "audio_L1_translation_spkr_female_to_addressee_female")]
		public string audio_L1_SFAF { get; set; }
		
		[JsonProperty (PropertyName = "face_anim_L1_translation_spkr_male_to_addressee_male")]
		public string faceAnim_L1_SMAM { get; set; }
		[JsonProperty (PropertyName = "face_anim_L1_translation_spkr_male_to_addressee_female")]
		public string faceAnim_L1_SMAF { get; set; }
		[JsonProperty (PropertyName = "face_anim_L1_translation_spkr_female_to_addressee_male")]
		public string faceAnim_L1_SFAM { get; set; }
		[JsonProperty (PropertyName = "face_anim_L1_translation_spkr_female_to_addressee_female")]
		public string faceAnim_L1_SFAF { get; set; }
		
		
		[JsonProperty (PropertyName = "is_punctuation_only")]
		[JsonConverter(typeof(BoolConverter))]
		public bool isPunctuation { get; set; }
		[JsonProperty (PropertyName = "is_instructions")]
		[JsonConverter(typeof(BoolConverter))]
		public bool isInstructions { get; set; }

		
		/// <summary>
		/// The addressee actor's id; ResolveData looks it up and stores the result in targetActor.
		/// </summary>
		[JsonProperty (PropertyName = "addressee@Actors")]
		public string targetActorStr { get; set; }
		public ActorVO targetActor { get; set; }
		
		/// <summary>
		/// Only strings that contain '[' go through the expression engine. A null result keeps the
		/// original text. setStr is called in every case, so the field is reassigned even when
		/// nothing changed.
		/// </summary>
		private void resolveVariablesIfNeeded(string s, System.Action<string> setStr){
			string content = s;
			if (content != null && content.Contains("[")) {
				var result = ee.parse(s).execute(ExpressionOptions.ANY);
				if(result != null){
					content = result.stringResult;
				}
			}
			
			setStr (content);
		}
		
		public override void ResolveData(){
			
			// Actors must already be in the model for this lookup to find the addressee.
			targetActor = model.getActorByID(targetActorStr);
			
			//Evaluate all the text fields for embedded expressions
			resolveVariablesIfNeeded (text_IL_SMAM, value => { text_IL_SMAM = value; });
			resolveVariablesIfNeeded (text_IL_SMAF, value => { text_IL_SMAF = value; });
			resolveVariablesIfNeeded (text_IL_SFAM, value => { text_IL_SFAM = value; });
			resolveVariablesIfNeeded (text_IL_SFAF, value => { text_IL_SFAF = value; });
			resolveVariablesIfNeeded (text_L1_SMAM, value => { text_L1_SMAM = value; });
			resolveVariablesIfNeeded (text_L1_SMAF, value => { text_L1_SMAF = value; });
			resolveVariablesIfNeeded (text_L1_SFAM, value => { text_L1_SFAM = value; });
			resolveVariablesIfNeeded (text_L1_SFAF, value => { text_L1_SFAF = value; });
		}
		
		
		/// <summary>
		/// The gendered accessors return one exact variant, which may be null or empty when that
		/// column was blank.
		/// </summary>
		public string textInstructed(bool sm, bool am) { return getContent (ScriptContentMediaType.TEXT_INSTRUCTED, true, sm, am); }
		public string textNative(bool sm, bool am) { return getContent (ScriptContentMediaType.TEXT_NATIVE_TRANSLATION, true, sm, am); }
		public string audioURLInstructed(bool sm, bool am) { return getContent (ScriptContentMediaType.AUDIO_URL_INSTRUCTED, true, sm, am); }
		public string audioURLNative(bool sm, bool am) { return getContent (ScriptContentMediaType.AUDIO_URL_NATIVE_TRANSLATION, true, sm, am); }
		public string faceAnimURLInstructed(bool sm, bool am) { return getContent (ScriptContentMediaType.FACE_ANIM_URL_INSTRUCTED, true, sm, am);}
		public string faceAnimURLNative(bool sm, bool am) { return getContent (ScriptContentMediaType.FACE_ANIM_URL_NATIVE_TRANSLATION, true, sm, am);}
		
		/// <summary>
		/// The genderless accessors fall back through SMAM, SMAF, SFAM and SFAF in that order and
		/// return the first one that is not empty.
		/// </summary>
		public string textInstructed() { return getContent (ScriptContentMediaType.TEXT_INSTRUCTED, false, false, false); }
		public string textNative() { return getContent (ScriptContentMediaType.TEXT_NATIVE_TRANSLATION, false, false, false); }
		public string audioURLInstructed() { return getContent (ScriptContentMediaType.AUDIO_URL_INSTRUCTED, false, false, false); }
		public string audioURLNative() { return getContent (ScriptContentMediaType.AUDIO_URL_NATIVE_TRANSLATION, false, false, false); }
		public string faceAnimURLInstructed() { return getContent (ScriptContentMediaType.FACE_ANIM_URL_INSTRUCTED, false, false, false);}
		public string faceAnimURLNative() { return getContent (ScriptContentMediaType.FACE_ANIM_URL_NATIVE_TRANSLATION, false, false, false);}

		/// <summary>
		/// The public gendered entry point; it always reads the exact variant.
		/// </summary>
		public string getContent (ScriptContentMediaType type, bool speakerMale, bool addresseeMale) {
			return getContent (type, true, speakerMale, addresseeMale);
		}
		
		private string getContent (ScriptContentMediaType type, bool useGender, bool speakerMale, bool addresseeMale) {
			
			if(useGender){
				string baseName = null;
				string suffix = null;
				string propName = null;
				
				// The media type gives a base name and a language suffix; for example
				// AUDIO_URL_NATIVE_TRANSLATION gives "audio" and "L1".
				switch (type) {
				case ScriptContentMediaType.TEXT_INSTRUCTED:
					baseName = "text";
					suffix = "IL";
					break;
				case ScriptContentMediaType.TEXT_NATIVE_TRANSLATION:
					baseName = "text";
					suffix = "L1";
					break;
				case ScriptContentMediaType.AUDIO_URL_INSTRUCTED:
					baseName = "audio";
					suffix = "IL";
					break;
				case ScriptContentMediaType.AUDIO_URL_NATIVE_TRANSLATION:
					baseName = "audio";
					suffix = "L1";
					break;
				case ScriptContentMediaType.FACE_ANIM_URL_INSTRUCTED:
					baseName = "faceAnim";
					suffix = "IL";
					break;
				case ScriptContentMediaType.FACE_ANIM_URL_NATIVE_TRANSLATION:
					baseName = "faceAnim";
					suffix = "L1";
					break;
				// For an unknown type, baseName and suffix stay null, so the name becomes
				// "__SMAM". No property matches that name, so an error is logged and null is
				// returned.
				default:
					UnityEngine.Debug.LogWarning("ScriptContentVO::getContent() - Could not find media type: " + type.ToString());
					break;
				}
				
				// For example, speakerMale false and addresseeMale true gives "SFAM".
				propName = (speakerMale ? "SM" : "SF") + (addresseeMale ? "AM" : "AF");
				
				string actualProp = baseName + "_" + suffix + "_" + propName;
				// Reflection finds only public properties with exactly this name. If none matches,
				// an error is logged and null is returned.
				var propInfo = typeof (ScriptContentVO).GetProperty (actualProp);
				if(propInfo == null){
					UnityEngine.Debug.LogError("SCRIPT SYSTEM: Could not find property for: " + actualProp + ", ScriptContent ID = " + id + ", Target Actor (addressee) = " + targetActorStr);
					return null;
				}

				string ret = propInfo.GetValue (this, null) as string;
				return ret;
			}else{
				string contentStr = null;
				
				// Tries SMAM, SMAF, SFAM and SFAF in that order; null and empty strings both move
				// on to the next variant.
				contentStr = getContent(type, true, true, true);
				if(!string.IsNullOrEmpty(contentStr)){
					return contentStr;
				}
				
				contentStr = getContent(type, true, true, false);
				if(!string.IsNullOrEmpty(contentStr)){
					return contentStr;
				}
				
				contentStr = getContent(type, true, false, true);
				if(!string.IsNullOrEmpty(contentStr)){
					return contentStr;
				}
				
				contentStr = getContent(type, true, false, false);
				if(!string.IsNullOrEmpty(contentStr)){
					return contentStr;
				}
			}

			// Reached only when all four variants are null or empty.
			return null;
		}
		
		
		public override string ToString(){
			return "[ScriptContent id=" + id + ", targetActor = " + targetActorStr + ", text_IL_SMAM = " + text_IL_SMAM + "]";
		}
		
		//Untweenable PDL methods
		
		public static ITestScriptContentVO ID(string val) {
			// Creates an instance, sets its id and stores it, so the model's scriptContent
			// dictionary can look it up by that id.
			return (new ScriptContentVO())._ID(val);
		}

		ITestScriptContentVO _ID(string val) {
			id = val;
			return store(this);
		}
		
		/// <summary>
		/// Each setter stores the object again. store does not add a second entry for it but still
		/// rebuilds the model's dictionary.
		/// </summary>
		public ITestScriptContentVO IsPunctuation(bool val){
			isPunctuation = val;
			return store(this);
		}
		
		public ITestScriptContentVO IsInstructions(bool val){
			isInstructions = val;
			return store(this);
		}
		
		public ITestScriptContentVO AddresseeActor(string val){
			targetActorStr = val;
			return store(this);
		}

		//Reversed order so they are easer to transpose from spreadsheet
		public ITestScriptContentVO TextIL(string val){
			// Sets all four gender variants to the same value, so gendered and genderless lookups
			// return the same text.
			text_IL_SFAF = val;
			text_IL_SMAF = val;
			text_IL_SFAM = val;
			text_IL_SMAM = val;
			return store(this);
		}

		public ITestScriptContentVO TextL1(string val){
			text_L1_SFAF = val;
			text_L1_SMAF = val;
			text_L1_SFAM = val;
			text_L1_SMAM = val;
			return store(this);
		}

		/// <summary>
		/// The audio and face-animation setters follow the same pattern. ResolveData leaves their
		/// values unevaluated.
		/// </summary>
		public ITestScriptContentVO AudioIL(string val){
			audio_IL_SFAF = val;
			audio_IL_SMAF = val;
			audio_IL_SFAM = val;
			audio_IL_SMAM = val;
			return store(this);
		}

		public ITestScriptContentVO AudioL1(string val){
			audio_L1_SFAF = val;
			audio_L1_SMAF = val;
			audio_L1_SFAM = val;
			audio_L1_SMAM = val;
			return store(this);
		}

		public ITestScriptContentVO FaceAnimIL(string val){
			faceAnim_IL_SFAF = val;
			faceAnim_IL_SMAF = val;
			faceAnim_IL_SFAM = val;
			faceAnim_IL_SMAM = val;
			return store(this);
		}

		public ITestScriptContentVO FaceAnimL1(string val){
			faceAnim_L1_SFAF = val;
			faceAnim_L1_SMAF = val;
			faceAnim_L1_SFAM = val;
			faceAnim_L1_SMAM = val;
			return store(this);
		}
	}
}
