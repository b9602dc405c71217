using System;
using System.Collections.Generic;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	/// <summary>
	/// Static helper that picks one segment per A/B test for a user and gathers the content and
	/// language patches those segments name, keyed by sheet ID.
	/// </summary>
	public class GetPatchesHelper
	{
		/// <summary>
		/// Refilled from persistence on every GetActiveSegmentIDForTestID call rather than read
		/// once.
		/// </summary>
		private static Dictionary<string, string> _recordedTest;
		private static string ABTEST_KEY = "abtests";
		private static string FORCED_ABTEST_KEY = "forced_abtests";
		/// <summary>
		/// Test ID to chosen segment ID from the last run; cleared and rebuilt by getUsingABTests,
		/// then saved under ABTEST_KEY.
		/// </summary>
		public static Dictionary<string, string> ActiveABTests = new Dictionary<string, string>();
		//Keep this in memory so that we don't have to constantly hit PersistenceModel for reads
		public static Dictionary<string, List<string>> returnPatches = null;

		private GetPatchesHelper()
		{
		}






		/// <summary>
		/// Clears both forced and recorded assignments, so the next run places the user again from
		/// weights and labels.
		/// </summary>
		public static void resetABTests()
		{
			if (PersistenceModel.main.hasValue(FORCED_ABTEST_KEY))
			{
				PersistenceModel.main.clearValue(FORCED_ABTEST_KEY);
			}
			if (PersistenceModel.main.hasValue(ABTEST_KEY))
			{
				PersistenceModel.main.clearValue(ABTEST_KEY);
			}
		}

		/// <summary>
		/// Writes over any earlier forced segment for the same test. The stored form is a query
		/// string, so IDs containing '&amp;' or '=' would not read back intact.
		/// </summary>
		public static void forceABTestSegment(string testID, string segID)
		{
			Dictionary<string, string> dict;
			if (PersistenceModel.main.hasValue(FORCED_ABTEST_KEY))
			{
				string qs = PersistenceModel.main.getString(FORCED_ABTEST_KEY);
				dict = queryStringToDict(qs);
			}
			else
			{
				dict = new Dictionary<string, string>();
			}
			dict[testID] = segID;
			string newQS = dictToQueryString(dict);
			PersistenceModel.main.setString(FORCED_ABTEST_KEY, newQS);
		}

		/// <summary>
		/// Writes back only when the test was actually being forced, which avoids a needless
		/// persistence write.
		/// </summary>
		public static void dontForceABTestSegment(string testID)
		{
			Dictionary<string, string> dict = getDictFromPrefKey(FORCED_ABTEST_KEY);
			if (dict.Remove(testID))
			{
				string newQS = dictToQueryString(dict);
				PersistenceModel.main.setString(FORCED_ABTEST_KEY, newQS);
			}
		}

		private static Dictionary<string, string> getDictFromPrefKey(string key)
		{
			if (PersistenceModel.main.hasValue(key))
			{
				string qs = PersistenceModel.main.getString(key);
				return queryStringToDict(qs);
			}
			return new Dictionary<string, string>();
		}

		public static string GetActiveSegmentIDForTestID(string testID)
		{
			// Reads from persistence on each call, so a value saved by determineAndComitPatches is
			// seen right away.
			_recordedTest = getDictFromPrefKey(ABTEST_KEY);
			if (_recordedTest.ContainsKey(testID))
			{
				return _recordedTest[testID];
			}
			return null;
		}

		/// <summary>
		/// Maps a signed ID onto ulong for the modulo step. Non-negative values map to themselves
		/// and negatives count down from MaxValue, for example -1 becomes MaxValue-1. Math.Abs
		/// throws OverflowException for int.MinValue.
		/// </summary>
		private static ulong hashIntToULong(int input)
		{
			if (input < 0)
			{
				return ulong.MaxValue - Convert.ToUInt64(Math.Abs(input));
			}
			else
			{
				return Convert.ToUInt64(input);
			}
		}

		/// <summary>
		/// Order of precedence: a forced segment, then a recorded segment when the test cannot
		/// update, then the default segment for a label mismatch, and finally a weighted pick by
		/// user ID.
		/// </summary>
		private static TestSegmentVO getABTestSegment(ABTestVO test, int userID, string systemLabel)
		{
			if (test.segments.Count == 0)
			{
				Debug.LogWarning("No segments found for ABTest: " + test.id);
				return null;
			}

			//Look in persistence to see if we are forcing this ABTest.
			Dictionary<string, string> forcedTests = getDictFromPrefKey(FORCED_ABTEST_KEY);
			if (forcedTests.ContainsKey(test.id))
			{
				TestSegmentVO retVal = test.segments.Find(x => x.id == forcedTests[test.id]);
				// An unknown forced segment ID only logs and falls through to the normal rules.
				if (retVal == null)
				{
					Debug.LogWarning("Attempting to force a test segment that doesn't exist in test. segmentID: " + forcedTests[test.id] + " testID: " + test.id);
				}
				else
				{
					return retVal;
				}
			}
			// Tests with canUpdate false keep a user on the segment recorded earlier, as long as
			// that segment still exists.
			if (!test.canUpdate && GetActiveSegmentIDForTestID(test.id) != null)
			{
				TestSegmentVO retVal = test.segments.Find(x => x.id == GetActiveSegmentIDForTestID(test.id));
				if (retVal != null)
					return retVal;
			}





			//Does the test have a label.  If so, then it will look for the segment with 'default_segment'.  If the user has a label that does not match
			//Then they will get the default segment.  If all labels match, then they can end up on any segment of the A/B test.
			if (!String.IsNullOrEmpty(test.label))
			{
				if (String.IsNullOrEmpty(test.defaultSegment))
				{
					Debug.LogError("VARIATION: Missing default segment. Test: " + test.id);
				}
				else
				{
					TestSegmentVO defaultVO = test.segments.Find(x => x.id == test.defaultSegment);
					if (defaultVO != null)
					{
						// Only a mismatch sends the user to the default segment. A user matching
						// every label goes on to the weighted pick like everyone else.
						if (!LabelMatches(test.label, systemLabel))
						{
							return defaultVO;
						}
					}
					else
					{
						Debug.LogError("VARIATION: Default segment id does not exist. Test: " + test.id + " defaultSegment: " + test.defaultSegment);
					}
				}
			}
			//Everyone else will continue and go through the standard process of determining which segment they will be placed in.

			//This calculates the populationTotal.
			ulong populationTotal = 0;
			ulong hashUserID = hashIntToULong(userID);
			for (int i = 0; i < test.segments.Count; i++)
			{
				populationTotal += test.segments[i].weight;
			}

			// Gives a value from 0 to total-1. If every weight is zero, populationTotal is 0 and
			// this throws DivideByZeroException.
			ulong modID = Convert.ToUInt64(hashUserID % populationTotal);

			ulong increment = 0;
			int j = 0;
			// Walks cumulative weights until they pass modID. With weights 1 and 3 (total 4),
			// modID 0 picks the first segment and modID 1 to 3 pick the second.
			for (j = 0; j < test.segments.Count; j++)
			{
				increment += test.segments[j].weight;
				if (increment >= modID + 1)
					break;
			}
			return test.segments[j];
		}

		/// <summary>
		/// A forced "Languages" entry overrides the language, which defaults to English. Enum.Parse
		/// throws if the stored name is not a SystemLanguage member.
		/// </summary>
		public static SystemLanguage getActiveLanguage()
		{
			SystemLanguage activeLang = SystemLanguage.English;
			Dictionary<string, string> dict = getDictFromPrefKey(FORCED_ABTEST_KEY);
			if (dict.ContainsKey("Languages"))
			{
				string lang = dict["Languages"];
				activeLang = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), lang);
			}
			return activeLang;
		}

		/// <summary>
		/// Appends onto the shared returnPatches, so determineAndComitPatches must have set it
		/// first. Otherwise addToDict gets a null dictionary.
		/// </summary>
		public static Dictionary<string, List<string>> setLocalizationVariationForLanguage(string lang, VariationVO varVo)
		{
			SystemLanguage sl = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), lang);

			// Localization Test
			if (varVo.Localization.ContainsKey(sl))
			{
				List<PatchSetVO> localizationPatches = varVo.Localization[sl];
				addToDict(returnPatches, localizationPatches);
			}
			else
			{
				Debug.LogWarning("No support for localization code: " + sl);
			}
			return returnPatches;
		}

		/// <summary>
		/// Gets the localization.
		/// </summary>
		/// <returns>The localization.</returns>
		/// <param name="varVO">Variant Object</param>
		/// <param name="language">If null then uses active patch. Otherwise uses the string</param>
		public static List<PatchSetVO> getLocalization(VariationVO varVO, string language = null)
		{
			SystemLanguage sl;
			if (string.IsNullOrEmpty(language))
			{
				sl = getActiveLanguage();
			}
			else
			{
				sl = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language);
			}

			if (varVO.Localization.ContainsKey(sl))
			{
				return varVO.Localization[sl];
			}
			// Logs the argument as passed, which is empty when the active language was used.
			Debug.LogWarning("No support for localization code: " + language);
			return new List<PatchSetVO>();
		}

		/// <summary>
		/// Returns, in list order, the localization patches for one language that apply to the
		/// given sheet.
		/// </summary>
		public static List<string> getLocalPatchList(VariationVO varVO, string language, string sheet)
		{
			SystemLanguage sl;
			if (string.IsNullOrEmpty(language))
			{
				sl = getActiveLanguage();
			}
			else
			{
				sl = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language);
			}
			if (varVO.Localization.ContainsKey(sl))
			{
				List<string> li = new List<string>();
				List<PatchSetVO> psVoList = varVO.Localization[sl];
				foreach (PatchSetVO patchSet in psVoList)
				{
					foreach (string sheetID in patchSet.sheetIDs)
					{
						if (sheetID == sheet)
						{
							li.Add(patchSet.patch);
						}
					}
				}
				return li;
			}
			return new List<string>();
		}
		//Adds the list of patches to the dictionary.
		public static void addToDict(Dictionary<string, List<string>> dict, List<PatchSetVO> patches)
		{
			// A patch that lists several sheets is added to each of them, and duplicates are kept.
			foreach (PatchSetVO psVO in patches)
			{
				if (psVO.sheetIDs.Count == 0)
				{
					Debug.LogWarning("Patch file with no defined sheets detected.");
					continue;
				}
				foreach (string sheetID in psVO.sheetIDs)
				{
					if (!dict.ContainsKey(sheetID))
					{
						dict.Add(sheetID, new List<string>());
					}
					dict[sheetID].Add(psVO.patch);
				}
			}
		}

		//This is a horrible way to do this, but I cannot find a native impl for .Net 3.5
		private static string dictToQueryString(Dictionary<string, string> MyDic)
		{
			// Produces "&k1=v1&k2=v2" with a leading '&'. queryStringToDict drops the empty entry
			// that creates.
			string QString = string.Empty;
			foreach (KeyValuePair<string, string> KvP in MyDic)
			{
				QString += "&" + KvP.Key + "=" + KvP.Value;
			}
			return QString;
		}

		private static Dictionary<string, string> queryStringToDict(string qs)
		{
			string[] stringSeparators = new string[] { "&" };
			string[] entries = qs.Split(stringSeparators, StringSplitOptions.RemoveEmptyEntries);
			string[] equalsSeparators = new string[] { "=" };
			Dictionary<string, string> retVal = new Dictionary<string, string>();
			foreach (string entry in entries)
			{
				string[] split = entry.Split(equalsSeparators, StringSplitOptions.None);
				// Each entry needs an '=' or indexing split[1] throws. Text after a second '=' is
				// lost.
				retVal[split[0]] = split[1];
			}
			return retVal;
		}

		private static Dictionary<string, List<string>> getUsingABTests(List<ABTestVO> abTests, int userID, string systemLabels)
		{
			Dictionary<string, List<string>> retVal = new Dictionary<string, List<string>>();
			ActiveABTests.Clear();
			foreach (ABTestVO abTest in abTests)
			{
				// A test with no segments gives a null segment here, and the next line then
				// throws.
				TestSegmentVO segment = getABTestSegment(abTest, userID + abTests.IndexOf(abTest), systemLabels);
				addToDict(retVal, segment.patches);
				// Add throws if two tests share an ID.
				ActiveABTests.Add(abTest.id, segment.id);
			}
			return retVal;
		}

		/// <summary>
		/// Determines the patches from the A/B tests and the localization and stores the active A/B tests in the PersistenceModel.
		/// 
		/// Should be executed early in the application start-up
		/// </summary>
		/// <returns>The <see cref="System.Collections.Generic.Dictionary`2"/>.</returns>
		/// <param name="varVO">Variation VO</param>
		/// <param name="userID">User Identifier.</param>
		/// <param name="systemLabels">System labels.</param>
		/// <param name="language">Language.</param>
		/// <param name="testMode">Test mode.</param>
		public static Dictionary<string, List<string>> determineAndComitPatches(VariationVO varVO, int userID, string systemLabels, string language = null, bool testMode = false)
		{
			// Runs once per app lifetime unless testMode is set. Later calls return the cached
			// result and ignore their arguments.
			if (!testMode && returnPatches != null)
			{
				Debug.LogWarning("This is only suppose to run once during the lifetime of the app and it has already done that.  Returning previous patches");
				return returnPatches;
			}
			// Localization
			List<PatchSetVO> localPatches = getLocalization(varVO, language);

			// ABTests
			returnPatches = getUsingABTests(varVO.ABTests, userID, systemLabels);
			// A/B test patches go in first and localization patches are appended after them for
			// each sheet.
			addToDict(returnPatches, localPatches);
			string ABValue = dictToQueryString(ActiveABTests);
			PersistenceModel.main.setString(ABTEST_KEY, ABValue);
			return returnPatches;
		}
			
		/// <summary>
		/// True only when every space-separated test label is among the system labels. An empty
		/// test label is never checked, since the caller skips it.
		/// </summary>
		private static bool LabelMatches(string testLabel, string systemLabel)
		{
			string[] testLabels = testLabel.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			HashSet<string> systemLabelSet = new HashSet<string>(systemLabel.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
			foreach (string label in testLabels)
			{
				if (!systemLabelSet.Contains(label))
				{
					return false;
				}
			}
			return true;
		}
	}
}
