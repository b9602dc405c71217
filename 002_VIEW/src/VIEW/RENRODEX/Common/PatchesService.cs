/*
 * Merges several JSON spreadsheet blobs into one object, applying them in order so later blobs win
 * on conflicts. Patch parses each blob with GetJObject, takes the first as the base and folds the
 * rest into it in place. The merge works on three levels: MergeSheet matches pages by key,
 * MergePage matches rows by their "id" value, and MergeRow overwrites or adds columns. A blob that
 * parses to null aborts the whole patch with null; a blob that throws is reported as fatal, its
 * sheet is decached, and the loop continues.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
	
	public class PatchesService : IPatchesService
	{
		[Inject]
		public IEventDispatcher dispatcher {get; set;}
		
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher ctxDispatcher {get; set;}

		[Inject]
		public ISpreadsheetDownloadService spreadsheetDownloadService {get; set;}

		private string id_property = "id";

		public PatchesService ()
		{

		}

		public string Patch(string[] blobs, string[] names = null) {
			if (blobs == null || blobs.Length == 0) {
				Debug.LogError("Must pass a non-zero non-null array of jason blobs.");
				return null;
			} else if (blobs.Length == 1) {
				//short circut
				return blobs[0];
			}

			// A single blob is returned by the early exit above without being parsed, so only
			// inputs of two or more blobs are checked as JSON.
			JObject final = null;
			for (int i = 0; i < blobs.Length; i++) {
				try {
					string name = null;
					if (names != null) {
						name = names[i];
					}
					JObject patch = GetJObject(blobs[i], name);
					if (patch == null) {
						Debug.LogError("A single invalid patch is a fatal error.");
						return null;
					}

					// With blobs A then B, a cell present in both ends up with B's value, because
					// B is merged over the tree that started as A.
					if (i == 0) {
						final = patch;
					} else {
						MergeSheet(final, patch);
					}
				}
				catch {
					// Reached when parsing or merging throws. The raw blob goes into the fatal log
					// and the cached copy of that named sheet is removed so it is fetched again.
					if (blobs[i] == null) {
						ctxDispatcher.Dispatch("COMMAND_LOG_FATAL", new LogFatalParams() {
							DebugMessage = "We got bad data in a patch. Somehow it ended up null."});
					} else {
						ctxDispatcher.Dispatch("COMMAND_LOG_FATAL", new LogFatalParams() {
							DebugMessage = "We got bad data in a patch. Here is is:\n" + blobs[i]});
						if (names != null && names.Length > i) {
							spreadsheetDownloadService.Decache(names[i]);
						}
					}
				}
			}
			return JsonConvert.SerializeObject(final);
		}
		
		private JObject GetJObject (string JSON, string name) {
			JObject patch = null;

			if (JSON == null) {
				return null;
			}

			try {
				// A blob whose top level is an array or a plain value becomes null through the
				// as-cast, which Patch treats as fatal.
				patch = JsonConvert.DeserializeObject(JSON) as JObject;
			}catch(Exception e ){
				Exception ex = e;
				string message = "Error loading spreadsheet";
				if (!string.IsNullOrEmpty(name)) {
					message += ": " + name;
					ex = new Exception ("Couldn't convert " + name + " to JSON", e);
				}
				Debug.LogException(ex);
				Debug.LogError(message);
			}
			return patch;
		}

		/// <summary>
		/// A page missing from final is added, and pages with contents on both sides are merged row
		/// by row. A final page with no children is replaced by the patch's page, but a patch page
		/// with no children leaves a filled final page unchanged.
		/// </summary>
		private void MergeSheet(JObject final, JObject patch) {
			foreach (KeyValuePair<string, JToken> patchPage in patch) {
				string patchPageName = patchPage.Key;
				JToken finalPage = null;
				JToken patchPageContents = patchPage.Value;

				final.TryGetValue(patchPageName, out finalPage);

				if (finalPage == null) {
					//Patch sheet into final
					final.Add(patchPageName, patchPageContents);

				} else if (finalPage.HasValues && patchPageContents.HasValues) {
					//Copy patch into final

					MergePage(finalPage, patchPageContents, patchPageName);

				} else if (!finalPage.HasValues) {
					//currently replacing flat values -> Overriding.

					final[patchPageName] = patchPageContents;

				}
			}
		}

		private void MergePage(JToken final, JToken patch, string name) {
			Dictionary<string, JObject> finalKeys = new Dictionary<string, JObject>();
			// Each row of the page must be a JObject for this foreach cast. For a repeated id only
			// the first row becomes the merge target and the repeat is logged.
			foreach (JObject finalRow in final) {
				string finalKey = finalRow.Value<string>(id_property);
				if (!string.IsNullOrEmpty(finalKey))
				{
					if (!finalKeys.ContainsKey(finalKey))
					{
						finalKeys.Add(finalKey, finalRow);
					}
					else
					{
						Debug.LogError("JSON PATCH ERROR -- Redefinition of within single patch/sheet id: " + finalKey + " on sheet: " + name);
					}
				}
			}

			HashSet<string> patchKeys = new HashSet<string>();
			foreach (JObject patchRow in patch) {
				string patchKey = patchRow.Value<string>(id_property);
				if (!string.IsNullOrEmpty(patchKey)) {

					if (!patchKeys.Contains(patchKey)) {
						patchKeys.Add(patchKey);
					} else {
						Debug.LogError("JSON PATCH ERROR -- Redefinition of within single patch/sheet id: " + patchKey + " on sheet: " + name);
					}

					// A patch row with an id not indexed from final is appended as a new row; a
					// known id has its columns merged into the existing row. A repeated patch id
					// is logged but still processed.
					if (!finalKeys.ContainsKey(patchKey)) {
						//Add Record
						JContainer container = final as JContainer;
						if (container != null) {
							container.Add(patchRow);
						}
					} else {
						//Patch Record
						MergeRow(finalKeys[patchKey], patchRow);
					}
				}
				else {
					// A row without an id is appended only when final has no keyed rows; otherwise
					// there is no row to merge it into, so it is logged and dropped.
					if (finalKeys.Count == 0) {
						//Add Record

						JContainer container = final as JContainer;
						if (container != null) {
							container.Add(patchRow);
						}
					} else {
						Debug.LogError("Trying to patch in row with no " + id_property + " column. This makes no sense, where would the data go? on sheet: " + name);
					}
				}
			}
		}

		/// <summary>
		/// Columns that exist only in final are kept. For example, {id:a, hp:5} patched with {id:a,
		/// atk:2} becomes {id:a, hp:5, atk:2}.
		/// </summary>
		private void MergeRow(JObject final, JObject patch) {
			foreach (KeyValuePair<string, JToken> patchColumn in patch) {
				string patchKey = patchColumn.Key;
				JToken finalColumn;
				if (final.TryGetValue(patchKey, out finalColumn)) {
					//Copy column
					final[patchKey] = patchColumn.Value;
				} else {
					//Add column
					final.Add(patchKey, patchColumn.Value);
				}
			}
		}

	}
}
