/*
 * Maps Unity system language names to culture names, picks left or right alignment from a
 * culture's writing direction, and prepares strings for display. It decomposes Hangul syllables
 * into jamo, strips diacritics, and detects Arabic text. For Arabic, HandleText flips a label's
 * alignment, measures how many characters fit on one line, and passes that width to ApplyRTLfix.
 * ApplyRTLfix wraps the text at word boundaries before running ArabicFixer on each wrapped piece.
 * The two name dictionaries are filled once, when the static instance is built.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using ArabicSupport;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	public class LanguageService
	{
		private const int ALIGN_LEFT = 1;
		private const int ALIGN_RIGHT = 3;

		/// <summary>
		/// For each SystemLanguage value, takes the first culture whose English name, or whose
		/// parent's English name, equals the enum name, and maps that name both ways. The
		/// ContainsKey checks keep the first mapping found. Values with no matching culture get no
		/// entry.
		/// </summary>
		public LanguageService ()
		{
			sysLangToName = new Dictionary<string, string> ();
			nameToSysLang = new Dictionary<string, string> ();

			// map all system languages from Unity supported languages
			CultureInfo[] cultureInfo = CultureInfo.GetCultures (CultureTypes.AllCultures);
			var systemLanguages = Enum.GetValues (typeof(SystemLanguage));

			foreach (SystemLanguage systemLanguage in systemLanguages)
			{
				foreach (CultureInfo theCI in cultureInfo)
				{
					if (theCI.IsNeutralCulture)
					{
						if (theCI.EnglishName == systemLanguage.ToString ())
						{
							if (!sysLangToName.ContainsKey (systemLanguage.ToString ()))
								sysLangToName.Add (systemLanguage.ToString (), theCI.Name);
							if (!nameToSysLang.ContainsKey (theCI.Name))
								nameToSysLang.Add (theCI.Name, systemLanguage.ToString ());
							break;
						}
					} else
					{
						if (theCI.Parent.EnglishName == systemLanguage.ToString ())
						{
							if (!sysLangToName.ContainsKey (systemLanguage.ToString ()))
								sysLangToName.Add (systemLanguage.ToString (), theCI.Parent.Name);
							if (!nameToSysLang.ContainsKey (theCI.Parent.Name))
								nameToSysLang.Add (theCI.Parent.Name, systemLanguage.ToString ());
							break;
						}
					}
				}
			}

			// custom one for chinese since they exist in CultureInfo but they not are 2-digits
			sysLangToName ["ChineseSimplified"] = "zh-CHS";
			sysLangToName ["ChineseTraditional"] = "zh-CHT";
			nameToSysLang ["zh-CHS"] = "ChineseSimplified";
			nameToSysLang ["zh-CHT"] = "ChineseTraditional";
		}


		public static LanguageService Instance {
			get {
				return instance;
			}
		}

		/// <summary>
		/// An unmapped language logs a warning and returns an empty string instead of throwing.
		/// </summary>
		public string ConvertSysLanguageToName (SystemLanguage lang)
		{
			try {
				return sysLangToName [lang.ToString ()];
			} catch (KeyNotFoundException) {
				Debug.LogWarning ("No name for " + lang.ToString ());
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns ALIGN_RIGHT (3) only when the mapped culture's TextInfo reports right-to-left;
		/// every other path returns ALIGN_LEFT (1).
		/// </summary>
		public int GetAlignment (string lang)
		{
			if (string.IsNullOrEmpty (lang))
				return ALIGN_LEFT;

			// Expects a SystemLanguage name such as "Arabic"; an unmapped name falls back
			// to left.
			string cultureName;
			if (!sysLangToName.TryGetValue (lang, out cultureName))
				return ALIGN_LEFT;
			var cultureInfo = CultureInfo.GetCultureInfo (cultureName);

			if (cultureInfo != null)
				return cultureInfo.TextInfo.IsRightToLeft ? ALIGN_RIGHT : ALIGN_LEFT;
			return ALIGN_LEFT;
		}

		/// <summary>
		/// Splits each precomposed Hangul syllable using the Unicode composition formula: offset =
		/// code - 44032, initial = offset / 588, medial = (offset % 588) / 28, final = offset % 28.
		/// For '한' (54620), offset 10588 gives 18, 0 and 4, which produces "ㅎㅏㄴ". Any other
		/// character is copied unchanged.
		/// </summary>
		public static string DecomposeSyllables (string unicodeString)
		{
			try {
				// 초성 리스트. 00 ~ 18
				string[] ChoSung = { "ㄱ", "ㄲ", "ㄴ", "ㄷ", "ㄸ", "ㄹ", "ㅁ", "ㅂ", "ㅃ", "ㅅ", "ㅆ", "ㅇ", "ㅈ", "ㅉ", "ㅊ", "ㅋ", "ㅌ", "ㅍ", "ㅎ" };
				// 중성 리스트. 00 ~ 20
				string[] JungSung = { "ㅏ", "ㅐ", "ㅑ", "ㅒ", "ㅓ", "ㅔ", "ㅕ", "ㅖ", "ㅗ", "ㅘ", "ㅙ", "ㅚ", "ㅛ", "ㅜ", "ㅝ", "ㅞ", "ㅟ", "ㅠ", "ㅡ", "ㅢ", "ㅣ" };
				// 종성 리스트. 00 ~ 27 + 1(1개 없음)
				string[] JongSung = { "", "ㄱ", "ㄲ", "ㄳ", "ㄴ", "ㄵ", "ㄶ", "ㄷ", "ㄹ", "ㄺ", "ㄻ", "ㄼ", "ㄽ", "ㄾ", "ㄿ", "ㅀ", "ㅁ", "ㅂ", "ㅄ", "ㅅ", "ㅆ", "ㅇ", "ㅈ", "ㅊ", "ㅋ", "ㅌ", "ㅍ", "ㅎ" };

				double _uniCode;
				long _hangleStart = 44032; 
				// _hangleEnd holds the number of syllables in the block, not an end code point, so
				// the test on the next lines is a range check on the offset.
				long _hangleEnd = 11172;
				int _jungsungCount = 28;
				int _jungsungGulCount = 588;
				int _choSung;
				int _jungSung;
				int _jongSung;

				string _result = string.Empty;
				char strCh;

				foreach (char strCh_loopVariable in unicodeString) {
					strCh = strCh_loopVariable;
					_uniCode = strCh - _hangleStart;
					if (0 > _uniCode || _uniCode >= _hangleEnd) {
						_result += strCh;
						continue;
					}

					_choSung = (int)Math.Floor((double)(_uniCode / _jungsungGulCount));
					_jungSung = (int)Math.Floor((double)(_uniCode % _jungsungGulCount / _jungsungCount));
					_jongSung = (int)(_uniCode % _jungsungCount);

					_result += ChoSung [_choSung] + JungSung [_jungSung] + JongSung [_jongSung];
				}
				return _result;
			} catch {
				return unicodeString;
			}
		}


		/// <summary>
		/// FormD splits a letter such as 'é' into 'e' plus a combining mark. The marks, which are
		/// NonSpacingMark, are dropped, and FormC recomposes the rest, so "café" becomes "cafe".
		/// </summary>
		public static string RemoveDiacritics (string str)
		{
			if (str == null)
				return null;

			var baseChars = str.Normalize (NormalizationForm.FormD)
				.ToCharArray ()
				.Select (c => new {
					c,
					uc = CharUnicodeInfo.GetUnicodeCategory (c)
				})
				.Where (x => x.uc != UnicodeCategory.NonSpacingMark)
				.Select (x => x.c);

			var stripped = new string (baseChars.ToArray ()).Normalize (NormalizationForm.FormC);
			return stripped;
		}


		public bool HasArabicCharacters (string text)
		{
			if (string.IsNullOrEmpty(text))
				return false;

			// The ranges cover the Arabic and Arabic Supplement blocks and parts of the
			// presentation-form blocks. The regex is built on every call.
			Regex regex = new Regex (@"[\u0600-\u06FF]|[\u0750-\u077F]|[\uFB50-\uFC3F]|[\uFE70-\uFEFC]");
			return regex.IsMatch (text);
		}

		/// <summary>
		/// A zero or negative width fixes the whole string in one pass without wrapping.
		/// </summary>
		private string ApplyRTLfix (string line, int maxCharacters)
		{
			if (maxCharacters <= 0)
				return ArabicFixer.Fix (line, false, false);

			string[] lines = line.Split (new char[]{ '\n' });
			for (int i = 0; i < lines.Length; i++) { // cycle by explicit lines (splitted by '\n')
				// explode the string by maxCharactersInLine each line
				Regex regex = new Regex (@".{0," + maxCharacters + @"}(\s+|$)", RegexOptions.Multiline);
				lines [i] = regex.Replace (lines [i], "$0" + "\n");

				// body may send line breaks which includes to extra char, i should remove them
				if (lines [i].EndsWith ("\n\n"))
					lines [i] = lines [i].Substring (0, lines [i].Length - 2);
			
				// split by newline and apply fix for rtl
				string[] currentLine = lines [i].Split (new char[]{ '\n' });
				int currentLineLength = currentLine.Length;
				// Each wrapped piece is fixed on its own, so line breaks are chosen before the
				// text is reshaped.
				for (int j = 0; j < currentLineLength; j++)
					currentLine [j] = ArabicFixer.Fix (currentLine [j], false, false);
				lines [i] = string.Join ("\n", currentLine);
			}

			line = string.Join ("\n", lines);
			return line;
		}

		/// <summary>
		/// Non-Arabic text comes back unchanged and the label is left alone.
		/// </summary>
		public string HandleText (string text, UILabel label, int maxCharactersInLine = -1, float multiplier = 1)
		{
			if (HasArabicCharacters (text)) {
				// change nguitext alignment if present to UPPERRIGHT (by default when detecting arabic)
				if (label.alignment == NGUIText.Alignment.Left)
					label.alignment = NGUIText.Alignment.Right;

				// evaluate already here how many chars (maximum) a line can have
				if (maxCharactersInLine < 0) {
					// Measures the width by appending a fixed Arabic glyph pair until NGUI wraps.
					// If the first wrap appears at i = 20 with multiplier 1.5, the width is 30.
					// The probe text stays in label.text, so the caller has to assign the returned
					// string.
					label.text = "";
					for (int i = 0; i < 100; i++) {
						label.text += ArabicFixer.Fix ("ﻲ ", false, false);
						label.ProcessText ();

						if (label.processedText.Contains ("\n") || label.processedText.Contains ("\r")) {
							maxCharactersInLine = Mathf.FloorToInt (i * multiplier);
							break;
						}
					}

					// No wrap within 100 steps gives 0, and ApplyRTLfix then fixes the text
					// without wrapping.
					if (maxCharactersInLine < 0)
						maxCharactersInLine = 0;
				}

				// handling multi-lines arabic text
				return ApplyRTLfix (text, maxCharactersInLine);
			}

			return text;
		}

		private Dictionary<string, string> sysLangToName;
		private Dictionary<string, string> nameToSysLang;
		private static LanguageService instance = new LanguageService ();
	}
}
