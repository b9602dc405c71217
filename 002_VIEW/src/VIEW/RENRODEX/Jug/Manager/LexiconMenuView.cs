/*
 * Builds the lexicon browser from shared Globals values: a grid of letter buttons, a grid of words
 * for the chosen letter, and an info table for the chosen word. Control runs through three Globals
 * keys: setting lexicon.active_letter refills the word grid, setting lexicon.active_word rebuilds
 * the info table, and a change of lexicon.use_native swaps the whole alphabet. Each word's data is
 * read from keys of the form sheet.lexicon.<key>.<field>, where the key is the name its word label
 * carries. Refills clear the old children first, and layout is deferred through the grids'
 * repositionNow flags.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Linq;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Views;
using Newtonsoft.Json.Linq;

namespace VIEW.RENRODEX.Jug.Manager {
	public class LexiconMenuView : BaseMenuView {
		/// <summary>
		/// Event names that SelfOpen and SelfHide send on the view's own dispatcher.
		/// </summary>
		public static readonly string CLOSE = "CLOSE";
		public static readonly string OPEN = "OPEN";

		public UIGrid LetterGrid;
		public GameObject LetterPrefab;

		public UIGrid WordsGrid;
		public GameObject WordPrefab;

		public GameObject InfoPanel;

		public UILabel WordLabel;
		public UILabel PosLabel;
		public UILabel CefrLabel;
		public UILabel PronunciationIpaLabel;
		public UILabel PronunciationSpelledLabel;
		public UIButton AudioButton;
		public UIButton ToggleButton;

		public UITable InfoTable;
		public GameObject DefinitionPrefab;
		public GameObject ExamplePrefab;
		public GameObject LearnedLocationButton;
		public GameObject AlternativeFormPrefab;
		public GameObject ChartPrefab;
		public GameObject RelatedFormsPrefab;
		public GameObject AdditionalExamplesPrefab;
		public GameObject ImagePrefab;

		/// <summary>
		/// Letter whose words currently fill the word grid; LetterOnClick compares against it to
		/// skip reloading the same letter.
		/// </summary>
		private string ActiveLetter = null;
		private string CurrentWord = null;

		[Inject]
		public IManagerModel model { get; set; }

		[Inject]
		public EnvModel env { get; set; }

		[Inject]
		public IQAModel qaModel { get; set; }

		[Inject]
		public Jug.Common.IConfigDataService configs { get; set; }

		/// <summary>
		/// The default alphabet is added before any listener exists, so the first letters always
		/// come from lexicon.alphabet whatever use_native holds; the listeners then drive every
		/// later change.
		/// </summary>
		public override void init() {
			AddLetters(Globals.Instance.Get<string[]>("lexicon.alphabet"));
			Globals.Instance.AddListener<string>("lexicon.active_letter", LetterOnClick);
			Globals.Instance.AddListener("lexicon.active_word", SetWordInfo);

			Globals.Instance.AddListener("lexicon.use_native", ChangeAlphabet);

			base.init();
		}

		/// <summary>
		/// Replaces the letter buttons with the alphabet that matches lexicon.use_native, then sets
		/// lexicon.active_letter to an entry of the new set so the word grid can refill for it.
		/// </summary>
		private void ChangeAlphabet() {
			ClearLetters();

			string[] letters;

			if (Globals.Instance.Get<bool>("lexicon.use_native")) {
				letters = Globals.Instance.Get<string[]>("lexicon.native_alphabet");
			} else {
				letters = Globals.Instance.Get<string[]>("lexicon.alphabet");
			}

			AddLetters(letters);

			Globals.Instance.Set("lexicon.active_letter", letters[1]);
		}

		private void ClearLetters() {
			Globals.Instance.Set("lexicon.active_letter", null, true);

			// Destroy is deferred to the end of the frame, so the grid re-lays out on its next
			// update through repositionNow rather than at once.
			foreach(Transform t in LetterGrid.gameObject.transform) {
				Destroy(t.gameObject);
			}

			LetterGrid.repositionNow = true;

			ClearWords();
		}

		/// <summary>
		/// Creates one button per string in order and lays the grid out immediately; a null array
		/// throws in the foreach.
		/// </summary>
		private void AddLetters(string[] s) {
			foreach (string ls in s) {
				AddLetter(ls);
			}

			LetterGrid.GetComponent<UIGrid>().Reposition();
		}

		private void AddLetter(string s) {
			if(LetterGrid == null || LetterPrefab == null) {
				return;
			}
			// This name becomes the button's label and the value LexiconUILetter publishes,
			// because that component reads its name in Start, which runs after this method
			// returns.
			var letterObject = NGUITools.AddChild(LetterGrid.gameObject, LetterPrefab).transform;
			letterObject.name = s;

			letterObject.localScale = Vector3.one;
		}

		/// <summary>
		/// Refills the word grid for a letter. Lists are looked up by the lower-cased letter, e.g.
		/// "B" reads the "b" entry of lexicon.words_by_letter or lexicon.native_words_by_letter; a
		/// missing entry only logs a warning and leaves the grid empty.
		/// </summary>
		public void LetterOnClick(string s) {
			if(!string.IsNullOrEmpty(s) && ActiveLetter != s) { //Second two lines stop multiple aths from being added if active letter is unchanged & prevent empty words starting props
				ActiveLetter = s;
				ClearWords();

				bool useNative = Globals.Instance.Get<bool>("lexicon.use_native");

				Dictionary<string, HashSet<string>> words;

				if (useNative) {
					words = Globals.Instance.Get<Dictionary<string, HashSet<string>>>("lexicon.native_words_by_letter");
				} else {
					words = Globals.Instance.Get<Dictionary<string, HashSet<string>>>("lexicon.words_by_letter");
				}				
				
				if(words.ContainsKey(ActiveLetter.ToLower())) {
					AddWords(words[ActiveLetter.ToLower()].ToArray());
				} else {
					Debug.LogWarning("No words found for " + ActiveLetter);
				}
			}

			// Runs even for null or empty input, so once such a value arrives the stored letter
			// matches no button and the next selection reloads its words, even if it is the
			// previous letter.
			ActiveLetter = s;
		}

		/// <summary>
		/// Removes every word button and scrolls the list back to the top; the scrollbar is looked
		/// up two levels above the grid, so the grid must stay nested that way.
		/// </summary>
		private void ClearWords() {
			foreach (Transform t in WordsGrid.gameObject.transform) {
				Destroy(t.gameObject);
			}

			WordsGrid.repositionNow = true;

			WordsGrid.transform.parent.parent.gameObject.GetComponentInChildren<UIScrollBar>().value = 0;
		}
		
		private void ClearInfoGrid() {
			foreach (Transform t in InfoTable.transform) {
				Destroy(t.gameObject);
			}

			InfoTable.repositionNow = true;

			InfoPanel.transform.parent.gameObject.GetComponentInChildren<UIScrollBar>().value = 0;
		}

		private void AddWords(string[] s) {
			foreach (string ws in s) {
				AddWord(ws);
			}
		}

		/// <summary>
		/// Adds one word button for a lexicon key. The object's name is the display word from the
		/// .nw or .w field, while the child label is renamed to the key itself, which LexiconUIWord
		/// publishes on click and SetWordInfo uses to read the entry.
		/// </summary>
		private void AddWord(string s) {

			if(WordsGrid == null || WordPrefab == null) {
				return;
			}
			var WordObject = NGUITools.AddChild(WordsGrid.gameObject, WordPrefab).transform;
			string unlocalizedWord;

			if (Globals.Instance.Get<bool>("lexicon.use_native")) {
				unlocalizedWord = Globals.Instance.Get<string>("sheet.lexicon." + s + ".nw");
			} else {
				unlocalizedWord = Globals.Instance.Get<string>("sheet.lexicon." + s + ".w");
			}

			WordObject.name = unlocalizedWord;

			UILabel label = WordObject.GetComponentInChildren<UILabel>();
			// The text goes through LanguageService.HandleText together with the label and the
			// sheet's arabic line width multiplier rather than being set directly.
			label.text = LanguageService.Instance.HandleText(unlocalizedWord, label, 0, Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));

			label.name = s;

			WordObject.localScale = Vector3.one;

			WordsGrid.repositionNow = true;
		}

		/// <summary>
		/// Rebuilds the info table for the word key in a. Suffixes w, p, c, ipa and ph fill the
		/// five header labels, with p and c trimmed; the remaining fields add rows to the table.
		/// </summary>
		private void SetWordInfo(object a) {
			ClearInfoGrid();

			string wordKey = "sheet.lexicon." + (a as string) + ".";

			WordLabel.text = Globals.Instance.Get<string>(wordKey + "w");

			PosLabel.text = Globals.Instance.Get<string>(wordKey + "p").Trim();

			CefrLabel.text = Globals.Instance.Get<string>(wordKey + "c").Trim();

			PronunciationIpaLabel.text = Globals.Instance.Get<string>(wordKey + "ipa");

			PronunciationSpelledLabel.text = Globals.Instance.Get<string>(wordKey + "ph");

			// Definitions, examples and example location ids are parallel '|'-separated lists
			// matched by index; e.g. d "a|b" with ex "x" gives definition a, example x, then
			// definition b with no example, since an empty or missing example adds no row.
			string[] defs = Globals.Instance.Get<string>(wordKey + "d").Split('|');
			string[] exs = Globals.Instance.Get<string>(wordKey + "ex").Split('|');
			string[] exIDs = Globals.Instance.Get<string>(wordKey + "el").Split('|');

			for (int i = 0; i < defs.Length; i++) {
				var defObject = NGUITools.AddChild(InfoTable.gameObject, DefinitionPrefab);

				string defTemp = ((i < defs.Length) ? defs[i] : string.Empty);

				defObject.GetComponent<LexiconUIDefinition>().SetupDefinitionObject(defTemp);

				string example = ((i < exs.Length) ? exs[i] : string.Empty);

				if(example != string.Empty) {
					var exObject = NGUITools.AddChild(InfoTable.gameObject, ExamplePrefab);

					// The example button gets the title from sheet.activities.<id>.name and the id
					// itself, or empty strings when el has fewer entries than ex.
					var exampleLocTitle = ((i < exIDs.Length) ? Globals.Instance.Get<string>("sheet.activities." + exIDs[i] + ".name") : string.Empty);
					var exampleLocID = ((i < exIDs.Length) ? exIDs[i] : string.Empty);
					exObject.GetComponent<LexiconUIExample>().SetupExampleObject(example, exampleLocTitle, exampleLocID);
				}
			}

			string AlternativeForms = Globals.Instance.Get<string>(wordKey + "af"); //[af]: Set alternative forms for your lexicon data at load time
			// Alternative forms use the alt-form prefab, which puts each '|' part on its own line.
			if (!string.IsNullOrEmpty(AlternativeForms)) {
				var altFormObject = NGUITools.AddChild(InfoTable.gameObject, AlternativeFormPrefab);
				altFormObject.GetComponent<LexiconUIAltForms>().SetAltFormText(AlternativeForms);
			}
			string ChartData = Globals.Instance.Get<string>(wordKey + "ch"); //[ch]: Set new chart data at load time.
			// Chart data is a JSON array of charts, each with a title t and columns c, where each
			// column has a title t and entries r; an empty value, or one equal to the literal in
			// this check, adds no chart.
			if(!string.IsNullOrEmpty(ChartData) && ChartData != "?@?@") {
				try {
					JArray charts = JArray.Parse(ChartData);

					foreach(JToken chart in charts) {
						string chartName = chart.Value<string>("t");
						Dictionary<string, string[]> pairs = new Dictionary<string, string[]>();

						foreach(JToken def in chart["c"] as JArray) {
							List<string> entries = new List<string>();

							foreach(JValue entry in def["r"] as JArray) {
								entries.Add(entry.ToString());
							}

							string key = def.Value<string>("t");
							if(string.IsNullOrEmpty(key)) {
								// An untitled column is keyed by its 1-based position, e.g. the
								// third column becomes "3"; LexiconUIChart hides numeric titles.
								key = (pairs.Count + 1).ToString();
							}

							// A repeated column title makes Add throw, which like any parse error
							// lands in the catch below.
							pairs.Add(key, entries.ToArray());
						}

						GameObject charObject = NGUITools.AddChild(InfoTable.gameObject, ChartPrefab);
						charObject.GetComponent<LexiconUIChart>().SetupChart(chartName, pairs);
					}
				} catch(System.Exception) {
					GameObject altFormObjec = NGUITools.AddChild(InfoTable.gameObject, AlternativeFormPrefab);
					altFormObjec.GetComponent<LexiconUIAltForms>().SetAltFormText("[FF0000]Chart JSON malformed[-]");
				}
			}
			string RelatedForms = Globals.Instance.Get<string>(wordKey + "rf"); //[rf] Used to list grammar notes and misc notes 
			// Related forms reuse the alt-form prefab and its line splitting.
			if (!string.IsNullOrEmpty(RelatedForms)) {
				var altFormObject = NGUITools.AddChild(InfoTable.gameObject, AlternativeFormPrefab);
				altFormObject.GetComponent<LexiconUIAltForms>().SetAltFormText(RelatedForms);
			}
			string AdditionalExamples = Globals.Instance.Get<string>(wordKey + "ae"); //[ae]: Adds a new GameObject which contains additional examples.
			if (!string.IsNullOrEmpty(AdditionalExamples)) {
				var addExamplesObject = NGUITools.AddChild(InfoTable.gameObject, AdditionalExamplesPrefab);
				addExamplesObject.GetComponent<LexiconUIAdditionalExamples>().SetAdditionalExamplesText(AdditionalExamples);
			}
			string Image = Globals.Instance.Get<string>(wordKey + "i");
			if (!string.IsNullOrEmpty(Image)) {
				var imageObject = NGUITools.AddChild(InfoTable.gameObject, ImagePrefab);
				DownloadImage(Image, imageObject.GetComponentInChildren<LexiconUIImage>().LexiconImageTexture);
			}//[i] Adds a gameobject with image from the given URL string. 
			// Set last so the table lays out every row added above on its next update.
			InfoTable.repositionNow = true;
		}

		void LateUpdate() {
			
		}

		private void Clear() {

		}

		private void ChangeLetter(string letter) {

		}

		private void ChangeWord(string newWord) {
			CurrentWord = newWord;
		}

		private void SelfOpen() {
			dispatcher.Dispatch(OPEN);
		}

		private void SelfHide() {
			dispatcher.Dispatch(CLOSE);
		}
	}

}
