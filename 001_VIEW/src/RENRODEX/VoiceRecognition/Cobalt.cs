/*
 * Normalizes prompt text into spoken-word tokens for the voice recognition server and holds that
 * server's address. GetKeyRecursive splits text into tokens, each pairing its source text with an
 * uppercase form built from the whole-token, punctuation and word replacement tables. GetKey and
 * GetTranscript flatten those tokens into an array or a string. Compare treats members of a
 * homophone group as equal. Pick chooses a server on a background thread and stores it as an
 * override that BaseUrl returns afterwards. The small classes model JSON results for
 * Newtonsoft.Json.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CielaSpike;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.VoiceRecognition
{
	public class RecognizedWord
	{
		public List<PhonemeResult> predictedPhonemes = new List<PhonemeResult>();
		public bool failure = false;

		/// <summary>
		/// Builds a new list on every get, so edits to the returned list do not touch
		/// predictedPhonemes.
		/// </summary>
		public List<string> phonemes
		{
			get 
			{
				List<string> returnVal = new List<string>();
				for (int i = 0; i < this.predictedPhonemes.Count; i++) {
					returnVal.Add (this.predictedPhonemes [i].token);
				}
				return returnVal;
			}
		}
	}
		
	public class Hypothesis 
	{
		public int confidence { get; set; }
		public string type { get; set; }
		public string features { get; set; }
		public string value { get; set; }
	}

	public class NbestEntry 
	{
		public int confidence { get; set; }
		public List<Hypothesis> hypothesis { get; set; }
		public string features { get; set; }
	}

	public class Candidate
	{
		public string token { get; set; }
		public int score { get; set; }
	}

	public class PhonemeResult
	{
		public string rating { get; set; }
		public string token { get; set; }
		public float score { get; set; }
		public int time_start { get; set; }
		public int time_end { get; set; }
		public List<Candidate> candidates { get; set; }
		public bool fail { get; set; }
	}

	public class Result
	{
		public int version { get; set; }
		public string cobalt_object { get; set; }
		public string status { get; set; }
		public string transcript { get; set; }
		public float nativity_error_score { get; set; }
		public List<NbestEntry> nbest { get; set; }
		public List<PhonemeResult> token_correctness { get; set; }
		public int score { get; set; }
		public int silence_score { get; set; }
		public Result stt_results { get; set; }
	}

	public class Message
	{
		public string message { get; set; }
		public List<Result> results { get; set; }
	}

	public class RecognizerID
	{
		/// <summary>
		/// Maps the hyphenated JSON field name, which is not a valid C# identifier.
		/// </summary>
		[JsonProperty("recognizer-id")]  
		public string recognizerID { get; set; }
	}

	public class Response
	{
		[JsonProperty("message")] 
		public string message { get; set; }
	}

	public class Cobalt
	{
		public class Token
		{
			public string source;
			public string cobalt;
		}
		private static Cobalt instance = new Cobalt();
		public const float timeout = 15;
		public const int maxLength = 240000;
		/// <summary>
		/// Whole-token replacements checked before punctuation is stripped, so keys containing '.',
		/// ':' or ',' survive; without them "11:00" would become "11 00" and only the 11 would be
		/// spelled out.
		/// </summary>
		private static Dictionary<string,string> preReplacements = new Dictionary<string, string> {
			{"3,000-5,000", "THREE THOUSAND TO FIVE THOUSAND"},
			{"11:00", "ELEVEN O'CLOCK"},
			{"$120.25.", "ONE HUNDRED TWENTY DOLLARS AND TWENTY FIVE CENTS "},
			{"$4.99.", "FOUR DOLLARS AND NINETY NINE CENTS "},
			{"$8,950.", "EIGHT THOUSAND NINE HUNDRED AND FIFTY DOLLARS "},
			{"11:45", "ELEVEN FOURTY FIVE "},
			{"6:30", "SIX THIRTY"},
			{"11:30", "ELEVEN THIRTY"},
			{"7:00", "SEVEN"},
			{"$0.33", "THIRTY THREE CENTS"},
			{"$25,000.", "TWENTY FIVE THOUSAND DOLLARS"}
		};
		/// <summary>
		/// Applied after uppercasing, one exact whole-word lookup per word with no second pass, so
		/// a replacement value is never replaced again; "MR." only matches "MR" after its period
		/// has been stripped.
		/// </summary>
		private static Dictionary<string, string> replacements = new Dictionary<string, string> {
			{"54TH", "FIFTY FOURTH"},
			{"24TH", "TWENTY FOURTH"},
			{"27TH", "TWENTY SEVENTH"},
			{"3", "THREE"},
			{"30", "THIRTY"},
			{"2ND", "SECOND"},
			{"2354658", "TWO THREE FIVE FOUR SIX FIVE EIGHT"},
			{"214", "TWO HUNDRED FOURTEEN"},
			{"15", "FIFTEEN"},
			{"$125", "ONE HUNDRED TWENTY FIVE DOLLARS"},
			{"$500", "FIVE HUNDRED DOLLARS"},
			{"WI", "WHY"},
			{"6", "SIX"},
			{"7", "SEVEN"},
			{"MR", "MISTER"},
			{"DR", "DOCTER"},
			{"10", "TEN"},
			{"$4", "FOUR DOLLARS"},
			{"2", "TWO"},
			{"25TH", "TWENTY FIFTH"},
			{"16TH", "SIXTEENTH"},
			{"SAVEMART", "SAVE MART"},
			{"89", "EIGHTY NINE"},
			{"99", "NINETY NINE"},
			{"212", "TWO TWELVE"},
			{"CHECK-IN", "CHECK IN"},
			{"CARRY-ON", "CARRY ON"},
			{"NON-SMOKING", "NON SMOKING"},
			{"26TH", "TWENTY SIXTH"},
			{"$25", "TWENTY FIVE DOLLARS"},
			{"$3", "THREE DOLLARS"},
			{"WEBSITE", "WEB SITE"},
			{"4", "FOUR"},
			{"50", "FIFTY"},
			{"$5", "FIVE DOLLARS"},
			{"1", "ONE"},
			{"9", "NINE"},
			{"ATM", "A T M"},
			{"MRS", "MISSES"},
			{"8", "EIGHT"},
			{"12", "TWELVE"},
			{"2010", "TWO THOUSAND TEN"},
			{"2015", "TWO THOUSAND FIFTEEN"},
			{"13", "THIRTEEN"},
			{"18", "EIGHT TEEN"},
			{"TV", "T V"},
			{"5", "FIVE"},
			{"PARENTS'", "PARENTS"},
			{"SOUNDTRACK", "SOUND TRACK"},
			{"3D", "THREE D"},
			{"DVD", "D V D"},
			{"$100", "ONE HUNDRED DOLLARS"},
			{"100", "ONE HUNDRED"},
			{"38", "THIRTY EIGHT"},
			{"769", "SEVEN HUNDRED SIXTY NINE"},
			{"FILMFLICKS", "FILM FLICKS"},
			{"VOLLEYBALL", "VOLLEY BALL"},
			{"EXPO", "EX PO"},
			{"MESSI", "MESSY"},
			{"NETWORKING", "NET WORKING"},
			{"SURFING", "SURF ING"},
			{"555", "FIVE FIVE FIVE"},
			{"2005", "TWO THOUSAND FIVE"},
			{"32", "THIRTYTWO"},
			{"0134", "ZERO ONE THREE FOUR"},
			{"SUV", "S U V"},
			{"BYU", "B Y U"},
			{"NY", "NEW YORK"},
			{"388", "THREE EIGHTY EIGHT"},
			{"#15C", "UNIT FIFTEEN C"},
			{"11201", "ONE ONE TWO O ONE"},
			{"KOTS", "COTS"},
			{"IT'ES", "IT EZ"},
			{"DONOT", "DOUGH NUT"},
			{"27", "TWENTY SEVEN"},
			{"PAPERNEWS", "PAPER NEWS"},
			{"MUCHES", "MUCH IS"},
			{"SKATEBOARDING", "SKATE BOARDING"},
			{"CHECKOUT", "CHECK OUT"},
			{"2013", "TWO THOUSAND THIRTEEN"},
			{"$15", "FIFTEEN DOLLARS"},
			{"SURFBOARDING", "SURF BOARDING"},
			{"SOUNDTRACKS", "SOUND TRACKS"},
			{"MASHEDED", "MASH DEAD"},
			{"REUSABLE", "RE USABLE"},
			{"DONORING", "DONOR ING"},
			{"GASING", "GAS ING"},
			{"FORING", "FOR ING"},
			{"PRECHECK", "PRE CHECK"},
			{"SKATEBOARD", "SKATE BOARDING"},
			{"$650", "SIX HUNDRED AND FIFTY DOLLARS"},
			{"I'TS", "I TIS"},
			{"SURFED", "SERVED"},
			{"HE'ES", "HE ES"},
			{"I'RE", "IRE"},
			{"JULIES", "JULIE'S"},
			{"4TH", "FOURTH"},
			{"BIOELECTRIC", "BIO ELECTRIC"},
			{"BIOMETRICS", "BIO METRICS"},
			{"$200", "TWO HUNDRED DOLLARS"},
			{"BAGES", "BADGES"},
			{"11", "ELEVEN"},
			{"19TH", "NINETEENTH"},
			{"SHE'RE", "SHEAR"},
			{"BOARDSURF", "BOARD SURF"},
			{"BACKSEAT", "BACK SEAT"},
			{"$20", "TWENTY DOLLARS"},
			{"HEIS", "HIGHS"},
			{"4D", "FOUR D"},
			{"SHOPAWAY", "SHOP AWAY"},
			{"SUNSCREEN", "SUN SCREEN"},
			{"WRITENOW", "WRITE NOW"},
			{"$1", "ONE DOLLAR"},
			{"$10", "TEN DOLLARS"},
			{"5TH", "FIFTH"},
			{"40", "FOURTY"},
			{"COOKBOOKS", "COOK BOOKS"},
			{"$50", "FIFTY DOLLARS"}
		};
		public static HashSet<string> Ignore = new HashSet<string>{
			"I'M"
		};
		/// <summary>
		/// Each array is one group of words that Compare treats as equal; a word may sit in only
		/// one group, because the static constructor adds it to homophoneMap with Add, which throws
		/// on a duplicate key.
		/// </summary>
		private static List<string[]> homophones = new List<string[]>{
			new string[]{"TOO","TO","TWO"},
			new string[]{"NO","KNOW"},
		};
		/// <summary>
		/// Applied to a single token after tokenRemove; its result is uppercased to become the
		/// normalized form.
		/// </summary>
		private static Dictionary<string, string> tokenReplacement = new Dictionary<string, string>{
			{"[/I]", string.Empty},
			{"@", " AT "},
			{"É", "E"},
			{"é", "e"},
			{"[I]", string.Empty},
			{"°", " DEGREES "},
			{"!", " "},
			{"\"", " "},
			{"-", " "},
			{",", " "},
			{".", " "},
			{";", " "},
			{"?", " "},
			{":", " "},
			{"_", " "},
			{")", string.Empty},
			{"(", string.Empty},
			{"S' ", "S "}
		};
		/// <summary>
		/// Punctuation turned into spaces or removed before a token is examined; any space it
		/// introduces sends the pieces back through GetKeyRecursive as separate tokens.
		/// </summary>
		private static Dictionary<string, string> tokenRemove = new Dictionary<string, string>{
			{"!", " "},
			{"\"", " "},
			{"-", " "},
			{",", " "},
			{".", " "},
			{";", " "},
			{"?", " "},
			{":", " "},
			{"_", " "},
			{")", string.Empty},
			{"(", string.Empty},
		};
		private static Dictionary<string, HashSet<string>> homophoneMap = new Dictionary<string, HashSet<string>>();

		static Cobalt()
		{
			foreach (string[] list in homophones) {
				HashSet<string> set = new HashSet<string>(list);
				foreach (string item in list) {
					homophoneMap.Add (item, set);
				}
			}
		}

		private Cobalt()
		{

		}

		public static Cobalt Instance
		{
			get
			{
				return instance;
			}
		}

		public string[] Urls
		{
			get 
			{
				return Globals.Instance.Get<string>("env.voiceServer").Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
			}
		}

		public string BaseUrl
		{
			get
			{
				// A runtime override set by PickInternal takes precedence; otherwise the first
				// configured URL is used, and an empty list makes Urls[0] throw.
				if (Globals.Instance.Get<bool> ("runtime.cobalt.override"))
					return Globals.Instance.Get<string> ("runtime.cobalt.override.url");
				return Urls[0];
			}
		}

		public string RecognizerUrl
		{
			get 
			{
				return this.BaseUrl + "/recognize";
			}
		}

		public string ApiUrl
		{
			get
			{
				return this.BaseUrl + "/api";
			}
		}

		/// <summary>
		/// isKey picks the normalized form of each token and false picks the source text, so both
		/// arrays have the same length and their entries line up.
		/// </summary>
		public static string[] GetKey(string text, bool isKey = true)
		{
			List<Token> tokens =  GetKeyRecursive(text);
			string[] returnVal = new string[tokens.Count];
			for (int i = 0; i < tokens.Count; i++) {
				if (isKey) {
					returnVal [i] = tokens [i].cobalt;
				} else {
					returnVal [i] = tokens [i].source;
				}
			}

			return returnVal;
		}

		/// <summary>
		/// Worked example: "Mr. 3" contains a space and splits into "Mr." and "3"; "Mr." becomes
		/// "Mr " after tokenRemove, so it recurses as "Mr", which uppercases to "MR" and maps to
		/// "MISTER", while "3" maps to "THREE", giving tokens (Mr, MISTER) and (3, THREE).
		/// </summary>
		public static List<Token> GetKeyRecursive(string text)
		{
			List<Token> returnVal = new List<Token> ();
			if (string.IsNullOrEmpty (text))
				return returnVal;
			// The preReplacements test lets a lone key such as "11:00" enter this branch, where
			// the split leaves it whole and it is looked up before punctuation is touched.
			if (text.Contains(" ") || preReplacements.ContainsKey(text))
			{
				string[] split = text.Split (new string[]{" "}, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < split.Length; i++) {
					if (preReplacements.ContainsKey (split [i])) {
						Token t = new Token () {
							source = split [i],
							cobalt = preReplacements [split[i]]
						};
						returnVal.Add (t);
					} else {
						returnVal.AddRange (GetKeyRecursive (split [i]));
					}
				}
				return returnVal;
			}

			string temp = text;
			foreach (var kv in tokenRemove) {
				temp = temp.Replace (kv.Key, kv.Value);
			}

			// Stripping punctuation can turn one token into several, e.g. "3,000" becomes "3 000",
			// and each piece is normalized as its own token.
			if (temp.Contains(" "))
			{
				string[] split = temp.Split (new string[]{" "}, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < split.Length; i++) {
					returnVal.AddRange (GetKeyRecursive (split [i]));
				}
				return returnVal;
			}

			string temp2 = temp;
			foreach (var kv in tokenReplacement) {
				temp2 = temp2.Replace (kv.Key, kv.Value);
			}
			// source keeps the text after punctuation removal but before tokenReplacement and
			// uppercasing, so its case is unchanged.
			Token tok = new Token () {
				source = temp
			};

			// tokenReplacement can insert spaces, so "a@b" stays one token whose normalized form
			// is "A AT B".
			string values = temp2.ToUpper ();
			string[] words = values.Split(new string[]{" "}, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < words.Length; i++) {
				if (replacements.ContainsKey (words [i])) {
					words [i] = replacements [words [i]];
				}
			}
			// A trailing apostrophe after S is dropped, e.g. "BOYS'" becomes "BOYS"; this runs
			// after the replacement table, so it also trims replacement values.
			for (int i = 0; i < words.Length; i++) {
				if (words [i].EndsWith ("S'"))
				{
					words [i] = words [i].Substring (0, words [i].Length - 1);
				}
			}

			// A token made only of removed punctuation is still added; "(" yields a token whose
			// source and normalized form are both empty.
			tok.cobalt = string.Join (" ", words);
			returnVal.Add(tok);
			return returnVal;
		}

		public static string GetTranscript(string text, bool isKey = true)
		{
			return string.Join (" ", GetKey (text, isKey));
		}

		/// <summary>
		/// Exact, case-sensitive match unless a is a homophone, in which case any word in its group
		/// matches; because a group is one shared set, Compare("TWO", "TO") and Compare("TO",
		/// "TWO") are both true.
		/// </summary>
		public static bool Compare(string a, string b)
		{
			if (homophoneMap.ContainsKey (a)) {
				HashSet<string> set = homophoneMap [a];
				return set.Contains (b);
			}

			return a == b;
		}

		/// <summary>
		/// Logs all four tables as dictionary literals; only the two token tables escape single
		/// quotes and use u'' prefixes, matching the quotes each section is wrapped in.
		/// </summary>
		public static void PrintReplace()
		{
			string log = "PREREPLACE = {";
			List<string> lines = new List<string> ();
			foreach (var kv in preReplacements) {
				lines.Add ("\"" + kv.Key + "\":\"" + kv.Value + "\"");
			}
			log += string.Join (", ", lines.ToArray ());
			log += "}\n";
			log += "ABBREVIATIONS = {";
			List<string> lines2 = new List<string> ();
			foreach (var kv in replacements) {
				lines2.Add ("\"" + kv.Key + "\":\"" + kv.Value + "\"");
			}
			log += string.Join (", ", lines2.ToArray ());
			log += "}\n";
			log += "TOKENS_REPLACE = {";
			List<string> lines3 = new List<string> ();
			foreach (var kv in tokenReplacement) {
				string key = kv.Key.Replace ("'", "\\'");
				string val = kv.Value.Replace ("'", "\\'");
				lines3.Add ("u'" + key + "':'" + val + "'");
			}
			log += string.Join (", ", lines3.ToArray ());
			log += "}\n";
			log += "TOKENS_REMOVE = {";
			List<string> lines4 = new List<string> ();
			foreach (var kv in tokenRemove) {
				string key = kv.Key.Replace ("'", "\\'");
				string val = kv.Value.Replace ("'", "\\'");
				lines4.Add ("u'" + key + "':'" + val + "'");
			}
			log += string.Join (", ", lines4.ToArray ());
			log += "}\n";

			Debug.Log (log);
		}

		public void Pick()
		{
			UnityCallbacks.Instance.StartCoroutineAsync (this.PickInternal());
		}

		public IEnumerator PickInternal()
		{
			// Globals is only touched on the Unity thread: it is read here before JumpBack moves
			// work to a background thread, and written only after JumpToUnity.
			string[] urls = this.Urls;
			yield return Ninja.JumpBack;
			List<PickServer.Host> urlsTyped = new List<PickServer.Host>();
			foreach (var u in urls) {
				string url = u;
				// Port 80 is assumed for http and 443 for https; a port that does not parse sets port to 0.
				int port = 80;
				if (url.StartsWith("http://"))
				{
					url = url.Substring("http://".Length);
				}
				if (url.StartsWith("https://"))
				{
					url = url.Substring("https://".Length);
					port = 443;
				}

				url = url.Split('/')[0];
				if (url.Contains(":"))
				{
					string[] split = url.Split(new char[]{':'}, 2);
					url = split[0];
					int.TryParse(split[1], out port);
				}

				urlsTyped.Add(new PickServer.Host() {
					id = u,
					host = url,
					port = port
				});
			}


			// Called synchronously on the background thread; the returned string becomes the
			// override URL that BaseUrl reads.
			string pickedHost = PickServer.Pick (urlsTyped, 3);
			yield return Ninja.JumpToUnity;
			Debug.Log ("VOICE SERVER: Changing to: " + pickedHost);
			Globals.Instance.Set ("runtime.cobalt.override", true);
			Globals.Instance.Set ("runtime.cobalt.override.url", pickedHost);
		}
	}

	public class CobaltRequester : MonoBehaviour
	{
		
	}
}
