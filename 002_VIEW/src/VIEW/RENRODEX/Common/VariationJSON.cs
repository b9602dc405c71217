/*
 * Holds a variation document's main patch names beside its VariationVO part, plus the two event
 * names for changes to patches and to the variation definition.
 */
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Common
{
	public class VariationJSON
	{
		public List<string> mainPatches;
		/// <summary>
		/// Starts as an empty VariationVO, unlike mainPatches, which starts null.
		/// </summary>
		public VariationVO variations = new VariationVO();
	}
	
	public class VariationServiceEvents
	{
		public static readonly string PATCHES_CHANGED = "PATCHES_CHANGED";
		public static readonly string VARIATION_DEFINITION_CHANGED = "VARIATION_DEFINITION_CHANGED";
	}
}
