/*
 * Runs A/B test checks at start: it builds VariationVO objects with weighted price and frenzy
 * tests, asks GetPatchesHelper which patches apply for a user ID, and logs whether they match the
 * expected patch names per sheet. Each segment contributes one patch named justQuest1_ plus its
 * id, aimed at sheet quest1. patchesMatch compares the key lists in order and then the patch lists
 * in both directions.
 */
using UnityEngine;
using System.Collections.Generic;
using VIEW.RENRODEX.Common;

public class VariationTestMain : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		Dictionary<string, List<string>> expectedPatches;


// Tests without A/B Tests.
		Debug.Log("VariationTestMain nullTest: "+ patchesMatch( new VariationVO(), new Dictionary<string, List<string>>()));

// Tests for 2 independent variables.
		expectedPatches = new Dictionary<string, List<string>> { {"quest1", new List<string>( new string[]{ "justQuest1_cheap", "justQuest1_enabled"})} };
		// With weights cheap 1, expensive 0, enabled 1, disabled 0, only the weight-one segments
		// are expected, so quest1 should hold cheap and enabled.
		Debug.Log("VariationTestMain oneZeroTest: "+patchesMatch( get2varVO(1, 0, 1, 0), expectedPatches));

		expectedPatches = new Dictionary<string, List<string>> { {"quest1", new List<string>( new string[]{ "justQuest1_expensive", "justQuest1_disabled"})} };
		Debug.Log("VariationTestMain zeroOneExpectedTest: "+patchesMatch( get2varVO(0, 1, 0, 1), expectedPatches));

		expectedPatches = new Dictionary<string, List<string>> { {"quest1", new List<string>( new string[]{ "justQuest1_expensive", "justQuest1_disabled"})} };
		// Repeats the previous weights with user ID 1 to check that a single non-zero segment per
		// test gives the same result for another user.
		Debug.Log("VariationTestMain zeroOneUserID1ExpectedTest: "+patchesMatch( get2varVO(0, 1, 0, 1), expectedPatches, 1));

		expectedPatches = new Dictionary<string, List<string>> { {"quest1", new List<string>( new string[]{ "justQuest1_cheap", "justQuest1_disabled"})} };
		// With equal weights, user ID 0 expects cheap and disabled while user ID 1 below expects
		// expensive and enabled, so the pick is expected to vary with user ID.
		Debug.Log("VariationTestMain oneOneTest: "+patchesMatch( get2varVO(1, 1, 1, 1), expectedPatches));

		expectedPatches = new Dictionary<string, List<string>> { {"quest1", new List<string>( new string[]{ "justQuest1_expensive", "justQuest1_enabled"})} };
		Debug.Log("VariationTestMain oneOneUserID1Test: "+patchesMatch( get2varVO(1, 1, 1, 1), expectedPatches, 1));

// Test for 3 independent variables, one is always winning.
		expectedPatches = new Dictionary<string, List<string>> { {"quest1", new List<string>( new string[]{ "justQuest1_cheap"})} };
		// Across user IDs 0 to 3 the expectations follow the segment order cheap, expensive,
		// medium and wrap back to cheap at ID 3.
		Debug.Log("VariationTestMain oneOneOneTest: "+patchesMatch( get3varVO(1, 1, 1), expectedPatches));

		expectedPatches = new Dictionary<string, List<string>> { {"quest1", new List<string>( new string[]{ "justQuest1_expensive"})} };
		Debug.Log("VariationTestMain oneOneOneUSerID1Test: "+patchesMatch( get3varVO(1, 1, 1), expectedPatches, 1));

		expectedPatches = new Dictionary<string, List<string>> { {"quest1", new List<string>( new string[]{ "justQuest1_medium"})} };
		Debug.Log("VariationTestMain oneOneOneUSerID2Test: "+patchesMatch( get3varVO(1, 1, 1), expectedPatches, 2));

		expectedPatches = new Dictionary<string, List<string>> { {"quest1", new List<string>( new string[]{ "justQuest1_cheap"})} };
		Debug.Log("VariationTestMain oneOneOneUSerID3Test: "+patchesMatch( get3varVO(1, 1, 1), expectedPatches, 3));
	}

	bool patchesMatch( VariationVO variationVO, Dictionary<string, List<string>> expectedPatches, int userID=0)
	{
		// Only the variation and user ID change between calls; platform, language and the final
		// flag stay fixed.
		Dictionary<string, List<string>> patches = GetPatchesHelper.determineAndComitPatches( variationVO, userID, "android", "Spanish", true);

		string patchesKeys = string.Empty;
		string expectedpatchesKeys = string.Empty;
		// Keys are joined with leading commas, for example ",quest1", so this comparison also
		// requires the same key order as the expected dictionary.
		foreach( string key in patches.Keys)
		{
			patchesKeys += "," + key;
		}
		foreach( string key in expectedPatches.Keys)
		{
			expectedpatchesKeys += "," + key;
		}
		if( patchesKeys != expectedpatchesKeys)
		{
			Debug.LogError( "Keys mismatch " + patchesKeys + " vs " +  expectedpatchesKeys);
			return false;
		}

		foreach( KeyValuePair<string, List<string>> kvp in expectedPatches)
		{
			List<string> elist = kvp.Value;
			if( !patches.ContainsKey( kvp.Key))
			{
				Debug.LogError( " Patches does not contain key " + kvp.Key);
				return false;
			}
			List<string> plist = patches[kvp.Key];
			// Every expected patch must appear in the result list.
			for( int i=0; i<elist.Count; i++)
			{
				if( !plist.Contains( elist[i]))
				{
					Debug.LogError( "Patches at " + kvp.Key + "  should but does not contain " + elist[i]);
					return false;
				}
			}
			// Every result patch must also be expected, but the scan stops at the first empty
			// string, so entries after an empty one are not checked.
			for( int i=0; i<plist.Count; i++)
			{
				if( plist[i] == string.Empty)
					break;
				if( !elist.Contains( plist[i]))
				{
					Debug.LogError( "Patches at " + kvp.Key + "  shouldn't but does contain " + plist[i]);
					return false;
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// Builds a segment whose single patch is justQuest1_ plus the id on sheet quest1, so id cheap
	/// gives justQuest1_cheap; converting the weight to UInt64 throws for a negative weight.
	/// </summary>
	TestSegmentVO getTestSegmentVO( string id, int weight)
	{
		TestSegmentVO tsvo = new TestSegmentVO();
		tsvo.id = id;
		tsvo.weight = System.Convert.ToUInt64( weight);
		List<PatchSetVO> plist = new List<PatchSetVO>();
		plist.Add( new PatchSetVO() { patch = "justQuest1_" + id, sheetIDs = new List<string>() { "quest1" } } );
		tsvo.patches = plist;
		
		return tsvo;
	}

	/// <summary>
	/// Every test variation starts here: a Spanish localization patch with no sheet IDs, and an
	/// updatable price test with cheap then expensive segments in that order.
	/// </summary>
	VariationVO getBasicvarVO( int cheapWeight, int expensiveWeight)
	{
		VariationVO varVO = new VariationVO();
		varVO.Localization.Add( SystemLanguage.Spanish, new List<PatchSetVO>() { new PatchSetVO() { patch="localization_es_MX", sheetIDs=new List<string>()} });

		// Add ab test: price.
		TestSegmentVO cheap = getTestSegmentVO( "cheap", cheapWeight);
		TestSegmentVO expensive = getTestSegmentVO( "expensive", expensiveWeight);
		ABTestVO pricetest = new ABTestVO();
		pricetest.id = "price";
		pricetest.canUpdate = true;
		pricetest.segments.Add( cheap);
		pricetest.segments.Add( expensive);
		varVO.ABTests.Add( pricetest);
		return varVO;
	}

	/// <summary>
	/// Appends medium as the third segment of the price test, which getBasicvarVO placed at index
	/// 0.
	/// </summary>
	VariationVO get3varVO( int cheapWeight, int mediumWeight, int expensiveWeight)
	{
		VariationVO varVO = getBasicvarVO( cheapWeight, expensiveWeight);
		TestSegmentVO medium = getTestSegmentVO( "medium", mediumWeight);
		varVO.ABTests[0].segments.Add( medium);
		return varVO;
	}

	/// <summary>
	/// Adds a second, independent test with id frenzy after price, so the expected quest1 list
	/// holds one patch from each test.
	/// </summary>
	VariationVO get2varVO( int cheapWeight, int expensiveWeight, int enabledWeight, int disabledWeight)
	{
		VariationVO varVO = getBasicvarVO( cheapWeight, expensiveWeight);
		// Add ab test: Frenzy enabled.
		TestSegmentVO monster_enabled = getTestSegmentVO( "enabled", enabledWeight);
		TestSegmentVO monster_disabled = getTestSegmentVO( "disabled", disabledWeight);
		ABTestVO monster_test = new ABTestVO();
		monster_test.id = "frenzy";
		monster_test.canUpdate = true;
		monster_test.segments.Add( monster_enabled);
		monster_test.segments.Add( monster_disabled);
		varVO.ABTests.Add( monster_test);
		return varVO;
	}
}
