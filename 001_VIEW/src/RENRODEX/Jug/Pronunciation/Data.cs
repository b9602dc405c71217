/*
 * Keeps the current pronunciation exercise in the Globals key-value store and reads it back.
 * Set(int) picks an entry from the runtime content list if that list is non-empty, and otherwise
 * from a row of the Pronunciation sheet. Set(string) turns a script row into gender-specific text
 * and an audio URL, and Set(text, audio) stores both under the keys that Transcripts, Ids, Words,
 * Worst and Timings read. Advance, Refresh and Last move through entries using the stored current
 * index. Timings, phoneme clips and animation strings are static caches that persist until Clear
 * resets them.
 */
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions; 
using UnityEngine;


namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public sealed class Data
	{
	
		//Get the transcript of the current journal entry
		public static List<string> Transcripts
	    {
	        get
	        {
				string id = Globals.Instance.Get<string>("runtime.pronunciation.data.text");
				// Recomputed on each access from the stored text, so it reflects the most recent
				// Set(text, audio) call; the list holds exactly one transcript.
				return new List<string>{VoiceRecognition.Cobalt.GetTranscript(id, true)};
	        }
	    }

		//Get the IDs of the current journal entry
		public static List<string> Ids
	    {
	        get
	        {
				string text = Globals.Instance.Get<string>("runtime.pronunciation.data.text");
				List<string> ids = new List<string>();
				ids.AddRange(VoiceRecognition.Cobalt.GetKey(text, true));
				return ids;
	        }
	    }

		//Get the words of the current journal entry
		public static List<string> Words
	    {
	        get
	        {
				string text = Globals.Instance.Get<string>("runtime.pronunciation.data.text");
				List<string> words = new List<string>();
				// Differs from Ids only in the boolean passed to GetKey.
				words.AddRange(VoiceRecognition.Cobalt.GetKey(text, false));
				return words;
	        }
	    }

		public static string Worst
	    {
	        get
	        {
				string text = Globals.Instance.Get<string>("runtime.pronunciation.data.text");
				List<string> words = new List<string>();
				words.AddRange(VoiceRecognition.Cobalt.GetKey(text, false));
				// Builds a fresh Words list and indexes it with the index stored under
				// recording.worst; an index outside the list throws ArgumentOutOfRangeException.
				return Data.Words[Globals.Instance.Get<int>("runtime.pronunciation.recording.worst")];
	        }
	    }

	
	

		/// <summary>
		/// If the runtime content list has items, index selects an ID from it. Otherwise index
		/// names a Pronunciation sheet row, whose content_id, phoneme and highlight fields are
		/// read.
		/// </summary>
		public static void Set(int index)
		{	
			List<string> content = Globals.Instance.Get<List<string>>("runtime.pronunciation.data.content");
			if (content.Count != 0)
			{
				Data.Set(content[index]);
			}
			else {
				string content_id = Globals.Instance.Get<string>("sheet.pronunciation.Pronunciation." + index + ".content_id");
				Data.Set(content_id);
				string phoneme = Globals.Instance.Get<string>("sheet.pronunciation.Pronunciation." + index + ".phoneme");
				string highlight = Globals.Instance.Get<string>("sheet.pronunciation.Pronunciation." + index + ".highlight");
				
				Globals.Instance.Set("runtime.pronunciation.phoneme", phoneme);
				var uniqueWords = new HashSet<string>();
				// Example: " Cat, dog,,cat" splits into " Cat", " dog" and "cat"; trimming and
				// lowercasing give cat, dog, cat, and the set keeps cat and dog.
				string[] splitWords = highlight.Split(new Char[] {','}, StringSplitOptions.RemoveEmptyEntries);
				foreach (string splitWord in splitWords)
				{
					uniqueWords.Add(splitWord.Trim().ToLower());
				}
				Globals.Instance.Set("runtime.pronunciation.data.highlight", uniqueWords);			
			}

			// Stored in both branches so that Advance, Refresh and Last can read the position.
			Globals.Instance.Set("runtime.pronunciation.data.current", index);
		}

		public static void Set(string id)
		{	
			// The column comes from AudioContentID; for a female player addressing a male NPC it
			// is ".audio_IL_spkr_female_to_addressee_male". The cell holds a file name, and audio
			// stays null when the cell is empty.
			string text = Globals.Instance.Get<string>("sheet.pronunciation.ScriptContent." + id + Data.AudioContentID(id));
			string audio = null;
			if (!string.IsNullOrEmpty(text))
			{
				audio = Globals.Instance.Get<string>("sheet.pronunciation.Config.audio_url_prefix.value") + "/" + text;
			}
			string actor = Globals.Instance.Get<string>("sheet.pronunciation.ScriptContent." + id + ".NPC Name");
			// An empty NPC name means the player speaks.
			if (actor.Length == 0)
			{
				actor = "PLAYER";
			}
			Globals.Instance.Set("runtime.pronunciation.actor", actor);
			string gender = "male";
			if (actor.ToLower() == "player")
			{
				gender = Globals.Instance.Get<string>("prefs.gender").ToLower();
			}
			else {
				gender = Globals.Instance.Get<string>("sheet.pronunciation.Actors." + actor + ".gender").ToLower();
				
			}
			// Only the speaker's gender chooses the text column, and the addressee is fixed as
			// male. Any gender other than "male" selects the female column.
			string b = (gender == "male") ? ".text_IL_spkr_male_to_addressee_male" : ".text_IL_spkr_female_to_addressee_male";
			string t = Globals.Instance.Get<string>("sheet.pronunciation.ScriptContent." + id + b);
			Data.Set (t, audio);
		}

		/// <summary>
		/// Writes the two keys that every getter reads; audioFilename may be null.
		/// </summary>
		public static void Set(string text, string audioFilename)
		{	
			Globals.Instance.Set("runtime.pronunciation.data.text", text);
			Globals.Instance.Set("runtime.pronunciation.data.audio", audioFilename);
		
		}

		/// <summary>
		/// There is no bounds check here; Last reports whether the current entry is already the
		/// final one.
		/// </summary>
		public static void Advance()
		{	

			int current = Globals.Instance.Get<int>("runtime.pronunciation.data.current");
			current++;
			Data.Set(current);
		}

		public static bool Last()
		{	
			int current = Globals.Instance.Get<int>("runtime.pronunciation.data.current");
			List<string> content = Globals.Instance.Get<List<string>>("runtime.pronunciation.data.content");
			if (content.Count != 0)
			{
				// Example: with 5 content items, current 4 gives 4 >= 4, which returns true.
				return (current >= content.Count - 1);
			}
			else {
				HashSet<string> pronunciations = Globals.Instance.Get<HashSet<string>>("sheet.pronunciation.Pronunciation");
				return (current >= pronunciations.Count - 1);
			}
		}



		//Parsed timing json for each audio file
		public class AudioTime
		{
			public float start;
			public float end;
		}

		//Get audio file timings based off global audio url, null if none available
		public static AudioTime[] Timings
		{
			get
			{
				string audioURL = Globals.Instance.Get<string>("runtime.pronunciation.data.audio");
				
				// Strips the URL down to its file name, for example "prefix/abc.wav" becomes
				// "abc.wav", which is the key used in the timings JSON. A null URL gives null,
				// hence the null check below.
				string audioFile = Path.GetFileName(audioURL);
				//Lazy load timings
				if (timings == null)
					LoadAudioFileTimings();

				if (audioFile != null && timings.ContainsKey(audioFile))
					return timings[audioFile];

				return null;
			}
		}

		//Loads audio file timings from resource file
		private static void LoadAudioFileTimings()
		{
			TextAsset text = Resources.Load<TextAsset>("audio_timings");
			// Expects a JSON object that maps each audio file name to an array of {start, end}
			// pairs.
			timings = JsonConvert.DeserializeObject<Dictionary<string, AudioTime[]>>(text.text);
		}

		//Get the actor of the current journal entry from global variable
		public static string Actor
		{
			get
			{
				return Globals.Instance.Get<string>("runtime.pronunciation.actor");
			}
		}

		private static Dictionary<string, string> animations = new Dictionary<string, string>();
	
		//Add an entry to the PhonemeAnimationData
		public static void AddAnimation(string name, string data)
		{
			// Dictionary.Add throws if the name is already present.
			animations.Add(name, data);
		}

		//Fetch an entry from the PhonemeAnimationData by name
		public static string GetAnimation(string name)
		{
			if( animations.ContainsKey(name) )
				return animations[name];
			
			return null;
		}

		//Clears out the dictionary
		public static void Clear()
		{
			// Releases the clips loaded by GetPhonemeAudio and nulls both caches, so the next
			// access reloads them.
			animations.Clear();

			//Unload all audio
			if( sounds != null )
				foreach( KeyValuePair<string, AudioClip> pair in sounds )
					Resources.UnloadAsset(pair.Value);

			sounds = null;
			timings = null;
		}

		//Audio timings
		private static Dictionary<string, AudioTime[]> timings;

		//Sound clips
		private static Dictionary<string, AudioClip> sounds;

		//Fetch the audio clip for the given phoneme
		public static AudioClip GetPhonemeAudio(string phoneme)
		{
			string gender = Globals.Instance.Get<string>("prefs.gender");
			// Example: phoneme "AA" with gender "female" gives "AA_Female", which must match a
			// clip name under Resources/Phonemes. The gender must have at least one character.
			string searchKey = phoneme + "_" + gender.Substring(0,1).ToUpper() + gender.Substring(1);

			if( sounds == null )
			{
				sounds = new Dictionary<string, AudioClip>();
				AudioClip[] clips = Resources.LoadAll<AudioClip>("Phonemes");
				foreach( AudioClip clip in clips )
				{
					// Clip names must be unique, because Add throws on a duplicate.
					sounds.Add(clip.name, clip);
				}
			}

			if( sounds.ContainsKey(searchKey) )
				return sounds[searchKey];

			return null;
		}
	
		//Check if the current journal entry is a phoneme
		public static bool IsPhoneme()
		{
			int current = Globals.Instance.Get<int>("runtime.pronunciation.data.current");
			return Data.IsPhoneme (current);
		}

		public static bool IsPhoneme(int index)
		{
			string phoneme = Globals.Instance.Get<string>("sheet.pronunciation.Pronunciation." + index  + ".phoneme");
			return !String.IsNullOrEmpty(phoneme);
		}

		//Grab the phoneme at the given index from an array of strings
		public static string GetPhonemeAt(int index)
		{
			string[] phonemes = Globals.Instance.Get<string[]>("runtime.pronunciation.recording.phonemes");
			string phoneme = phonemes[index];
			// Removes digits, for example "AH0" becomes "AH".
			return Regex.Replace(phoneme, @"\d", string.Empty);
		}
	
		//Refresh the current entry
		public static void Refresh()
		{
			int current = Globals.Instance.Get<int>("runtime.pronunciation.data.current");
			Data.Set(current);
		}

		public static string AudioContentID(string id)
		{
			// A speaker of "PLAYER", or with an empty name, takes prefs.gender. Only an addressee
			// of exactly "PLAYER" takes prefs.gender. A missing gender defaults to male, so an NPC
			// with no gender addressing an NPC with no gender gives
			// ".audio_IL_spkr_male_to_addressee_male".
			string npc_name = Globals.Instance.Get<string>("sheet.pronunciation.ScriptContent." + id + ".NPC Name");
			string addressee = Globals.Instance.Get<string>("sheet.pronunciation.ScriptContent." + id + ".addressee@Actors");
			string npc_gender;
			// An empty NPC name means the player speaks, as in Set.
			if (npc_name == "PLAYER" || string.IsNullOrEmpty(npc_name))
			{
				npc_gender = Globals.Instance.Get<string>("prefs.gender");
			}
			else {
				npc_gender = Globals.Instance.Get<string>("sheet.pronunciation.Actors." + npc_name + ".gender");
				
			}
			string addressee_gender;
			if (addressee == "PLAYER")
			{
				addressee_gender = Globals.Instance.Get<string>("prefs.gender");
			}
			else {
				addressee_gender = Globals.Instance.Get<string>("sheet.pronunciation.Actors." + addressee + ".gender");
				
			}
			if (string.IsNullOrEmpty(npc_gender))
			{
				npc_gender = "male";
			}

			if (string.IsNullOrEmpty(addressee_gender))
			{
				addressee_gender = "male";
			}
			return ".audio_IL_spkr_" + npc_gender.ToLower() + "_to_addressee_" + addressee_gender.ToLower();
		}


		public static void AppendNextLearnedPhoneme()
		{

			string phonemes = Globals.Instance.Get<string>("runtime.pronunciation.learned_phonemes");
			string ipaPhoneme = "/" + PhonemeConverter.Arp2Ipa(Globals.Instance.Get<string>("runtime.pronunciation.phoneme")) + "/";
			if (String.IsNullOrEmpty(phonemes))
			{
				phonemes = ipaPhoneme;
			}
			else 
			{
				// Builds a space-separated list of slash-wrapped entries, for example "/a/"
				// followed by "/b/" gives "/a/ /b/".
				phonemes = phonemes + " " + ipaPhoneme;
			}
			Globals.Instance.Set("runtime.pronunciation.learned_phonemes", phonemes);
		}
		public static void UpdateTotalPhonemeCount()
		{
			//Make sure total phonemes is loaded from storage
			PersistenceShim.Instance.Persist("progress.pronunciation.all_learned_phonemes", null, false);
			// The level count is the number of tokens here, including repeats, while the total
			// below counts distinct phonemes across every persisted level.
			string[] level = Globals.Instance.Get<string>("runtime.pronunciation.learned_phonemes").Split(new Char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
			// None are saved before the first completion.
			HashSet<string> all = Globals.Instance.Get<HashSet<string>>("progress.pronunciation.all_learned_phonemes") ?? new HashSet<string>();
			foreach (string p in level)
			{
				if (!all.Contains(p))
				{
					all.Add(p);
				}
			}
			Globals.Instance.Set("runtime.pronunciation.level_learned_phonemes", level.Length);
			Globals.Instance.Set("progress.pronunciation.all_learned_phonemes", all);
			Globals.Instance.Set("runtime.pronunciation.total_learned_phonemes", all.Count);


		}
	}
}
