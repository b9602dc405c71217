using System.Collections.Generic;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	/// <summary>
	/// Two-way lookup between ARPAbet and IPA phones, loaded once from the "arpabet_to_ipa" text
	/// resource when the class is first touched.
	/// </summary>
	public class PhonemeConverter
	{
		private static Dictionary<string, List<string>> arp2IpaMap;
		private static Dictionary<string, List<string>> ipa2ArpMap;

		static PhonemeConverter()
		{
			arp2IpaMap = new Dictionary<string, List<string>>();
			ipa2ArpMap = new Dictionary<string, List<string>>();
			TextAsset mapping = Resources.Load<TextAsset>("arpabet_to_ipa");
			// Each non-empty line must hold at least two whitespace-separated columns, ARPAbet
			// then IPA; a shorter line throws inside the static constructor.
			string[] lines = mapping.text.Split(new char[] { '\n', '\r' }, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string line in lines)
			{
				string[] columns = line.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
				string arp = columns[0].Trim();
				string ipa = columns[1].Trim();
				// Repeated keys keep every value in file order, so the first listed mapping wins
				// in Arp2Ipa.
				if (!arp2IpaMap.ContainsKey(arp))
				{
					arp2IpaMap.Add(arp, new List<string>());
				}
				arp2IpaMap[arp].Add(ipa);
				if (!ipa2ArpMap.ContainsKey(ipa))
				{
					ipa2ArpMap.Add(ipa, new List<string>());
				}
				ipa2ArpMap[ipa].Add(arp);
			}
		}

		// Phone level mapping, not syllable based
		// For one-to-many return first
		public static string Arp2Ipa(string arpabet)
		{
			if (string.IsNullOrEmpty(arpabet))
			{
				return string.Empty;
			}

			// Remove optional stress markers [0-2] that may appear at the end of 
			// a list of arpabet chars.
			if (char.IsDigit(arpabet[arpabet.Length - 1]))
			{
				arpabet = arpabet.Substring(0, arpabet.Length - 1);
			}

			// Return the first mapping.
			if (arp2IpaMap.ContainsKey(arpabet))
			{
				List<string> candidates = arp2IpaMap[arpabet];
				if (candidates.Count == 1)
				{
					return candidates[0];
				}
				else
				{
					return candidates[0];
				}
			}

			// Return null when we don't have a match.

			return null;
		}

		/// <summary>
		/// Produces exactly one entry per input phone, never merging a matched pair into one entry;
		/// unknown phones add null.
		/// </summary>
		public static List<string> Arp2Ipa(List<string> arpabet)
		{
			List<string> result = new List<string>();
			for (int i = 0; i < arpabet.Count; i++)
			{
				string arpabetChar = arpabet[i];
				if (i < arpabet.Count - 1)
				{
					string arpabetCharNext = arpabet[i + 1];
					string arpabetPair = arpabetChar + " " + arpabetCharNext;
					string ipa = Arp2Ipa(arpabetPair);

					// Prefer a mapping for the two character arpabet combination
					// over the combination of the two single character conversions.
					if (ipa != null)
					{
						result.Add(ipa);
					}
					else
					{
						result.Add(Arp2Ipa(arpabetChar));
					}
				}
				else
				{
					result.Add(Arp2Ipa(arpabetChar));
				}
			}
			return result;
		}
	}
}
