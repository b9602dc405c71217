/*
 * Loads the variations file once after injection and turns it into patch lists. PostConstruct
 * requests variations.json. The handler parses it, publishes the localization languages to
 * Globals, raises VARIATION_DEFINITION_CHANGED, and selects patches through GetPatchesHelper using
 * a hash of the device id and the env label. It then stores them through SetPatches and forwards
 * any active A/B tests to analytics. Several later calls dereference the definition without a
 * check, so they require the load to have succeeded.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common;
using UnityEngine.SceneManagement;

namespace VIEW.RENRODEX.Common
{
	public class VariationService : IVariationService
	{
		[Inject]
		public IDownloadService downloadService { get; set; }

		[Inject]
		public EnvModel env { get; set; }

		[Inject]
		public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher{ get; set; }

		[Inject(AnalyticsServiceType.ALL)]
		
		public IAnalyticsService analyticsA { get; set; }

		public static readonly string variationFilename = "variations.json";

		private const string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

		private List<string> _patches;
		public List<string> patches{ get{ return _patches; } }

		private VariationJSON _variationDefinition;
		public VariationJSON variationDefinition{ get{ return _variationDefinition; } }

		private Dictionary<string, List<string>> patchInfo = new Dictionary<string, List<string>>();

		[PostConstruct]
		public void PostConstruct()
		{
			// Listens by string name on the shared download dispatcher; the handler filters for
			// this file.
			downloadService.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnVariationFileDownloadComplete);

			downloadService.RequestRelativePath(variationFilename, OperationImportance.NOT_NECESSARY);
		}

		void OnVariationFileDownloadComplete(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
			var dvo = evt.data as DownloadVO;

			if(dvo != null && dvo.url == variationFilename)
            {
				// The listener is removed before validation, so a failed or malformed file is not
				// processed again by later downloads.
				downloadService.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnVariationFileDownloadComplete);

				if(dvo.www == null)
				{
					Debug.LogError("VARIATION: Could not download variation file.");
					return;
				}

				string text = dvo.www.text;

                if (string.IsNullOrEmpty(text))
                {
					Debug.LogError("VARIATION: Invalid variation file.");
					return;
				}

				// Parse exceptions are swallowed; a null result is caught by the next check.
				try
				{
					_variationDefinition = Newtonsoft.Json.JsonConvert.DeserializeObject<VariationJSON>(text);
				}
				catch {}

				if (_variationDefinition == null)
				{
					Debug.LogError("VARIATION: Variation file fromat incorrect.");
					return;
				}

				// mainPatches[0] is used later as the key for the main sheet, so at least one
				// entry is required.
				if (_variationDefinition.mainPatches == null || _variationDefinition.mainPatches.Count == 0)
				{
					Debug.LogError("VARIATION: No main patch to load. Cannot proceed.");
					return;
				}

				if(variationDefinition.variations != null && variationDefinition.variations.Localization != null)
				{
					Model.Globals.Instance.Set("variations.options", new List<SystemLanguage>(variationDefinition.variations.Localization.Keys));
				}

				dispatcher.Dispatch(VariationServiceEvents.VARIATION_DEFINITION_CHANGED);
				
				// The seed is the first four bytes of the MD5 of the UTF-8 device id, read as an
				// int, so the same device id gives the same value on every run.
				patchInfo = GetPatchesHelper.determineAndComitPatches(_variationDefinition.variations, System.BitConverter.ToInt32(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(env.deviceID)), 0), env.label);
                
				SetPatches(patchInfo);
				    
				if(GetPatchesHelper.ActiveABTests != null && GetPatchesHelper.ActiveABTests.Count > 0)
        		{

					 analyticsA.UpdateABTests(GetPatchesHelper.ActiveABTests);
				}
			}
		}

		public void SetNativePatches(string lang)
        {
			// Replaces the selection with the one for the given language and republishes it;
			// requires a loaded definition.
			patchInfo = GetPatchesHelper.setLocalizationVariationForLanguage(lang, _variationDefinition.variations);
			SetPatches(patchInfo);
        }
		public List<string> GetNativePatches(string lang)
        {
			// Requires a loaded definition with at least one main patch.
			return GetPatchesHelper.getLocalPatchList(_variationDefinition.variations, lang, _variationDefinition.mainPatches[0]);
		}
		void SetPatches(Dictionary<string, List<string>> patchInfo)
        {
			// Order is the definition's main patches, then env's, then the variation patches for
			// the first main patch. For example, ["base"], ["dev"] and patchInfo["base"]=["b1"]
			// give ["base","dev","b1"].
			var newList = new List<string>(_variationDefinition.mainPatches);
			if (env.mainPatches != null)
			{
				newList.AddRange(env.mainPatches);
			}

			if (patchInfo.ContainsKey(_variationDefinition.mainPatches[0]))
			{
				newList.AddRange(patchInfo[_variationDefinition.mainPatches[0]]);
			}
			_patches = newList;
			// PATCHES_CHANGED is sent only after _patches has been replaced.
			dispatcher.Dispatch(VariationServiceEvents.PATCHES_CHANGED);
		}
		public List<string> getPatches(string sheetID)
        {
			if (patchInfo.Count == 0)
            {
				Debug.LogWarning("VARIATION: Empty data set, did you call this before downloading ab test?");
			}
			var results = new List<string>();
			// The result always starts with sheetID itself; an unknown sheet returns just
			// [sheetID].
			results.Add(sheetID);
			if (patchInfo.ContainsKey(sheetID))
			{
				results.AddRange(patchInfo[sheetID]);
			}

			return results;
		}

		static string GetColumnName(int index)
		{
			// For example, 0 gives "A", 25 gives "Z", and 26 or -1 falls back to "N26" or "N-1".
			if (index < 0 || index >= letters.Length)
			{
				return "N" + index;
			}
			return letters[index].ToString();
		}
        public bool NativeLanguageSupport(SystemLanguage language)
        {
			// Throws unless the definition with Localization has loaded.
			return variationDefinition.variations.Localization.ContainsKey(language);
		}
        public List<SystemLanguage> GetNativeLanguages()
        {
            // Returns an empty list until the definition with Localization has loaded.
            if (_variationDefinition != null && variationDefinition.variations != null && variationDefinition.variations.Localization != null)
            {
				return new List<SystemLanguage>(variationDefinition.variations.Localization.Keys);
			}
			return new List<SystemLanguage>();
        }
    }
}
