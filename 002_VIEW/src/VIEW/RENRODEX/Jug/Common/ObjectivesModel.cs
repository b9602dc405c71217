/*
 * Loads the launch sheet and turns it into lookup tables of value objects. LoadSheet works out the
 * sheet and its patches, waiting for the variation definition when its patches are not known yet,
 * and asks the patch download service for the combined blob. Patch, OverrideJSON and the download
 * callback all end in SetJSON. SetJSON parses the text and loads it into the globals, clears and
 * rebuilds every table, runs the process data service, and only then sets ready and dispatches
 * READY. The loading flag stops requests overlapping, and loadedSheet names the base sheet that
 * later patches are laid over.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// The launch sheet: downloads it with its variation patches, loads it into the "sheet"
    /// globals, and builds the activities, objectives, skill levels, vocabulary, languages and
    /// word-meter words from it; the process data service then fills the resource model. READY
    /// is dispatched on the model's own dispatcher once everything is built.
    /// </summary>
    public class ObjectivesModel : BaseModel, IObjectivesModel
    {
        /// <summary>
        /// Keyed by row id. Build fills these with indexer assignment, so a later row with the same
        /// id replaces an earlier one.
        /// </summary>
        private Dictionary<string, ObjectiveVO> _objectives = new Dictionary<string, ObjectiveVO>();
        private Dictionary<string, ActivityVO> _activities = new Dictionary<string, ActivityVO>();
        private Dictionary<string, VocabVO> _vocab = new Dictionary<string, VocabVO>();
        private Dictionary<string, string> _wordMeterWords = new Dictionary<string, string>();
        private Dictionary<string, LanguageVO> _languageChoices = new Dictionary<string, LanguageVO>();
        /// <summary>
        /// A list rather than a dictionary, so duplicate ids are all kept; getVOByID returns the
        /// first one.
        /// </summary>
        private List<SkillLevelVO> _skillLevels = new List<SkillLevelVO>();

        public ObjectivesModel()
        {
            // The dispatcher exists from construction, so READY listeners can be added before any
            // load is started.
            dispatcher = new EventDispatcher();
        }

        /// <summary>
        /// variationService and processDataService are checked for null before use;
        /// patchDownloadService, patchesService and configDataService are not, so they must be
        /// injected before a sheet is loaded or patched.
        /// </summary>
        [Inject]
        public IVariationService variationService { get; set; }

        [Inject]
        public IJSONBlobPatchesDownloadService patchDownloadService { get; set; }

        [Inject]
        public IPatchesService patchesService { get; set; }

        [Inject]
        public IProcessDataService processDataService { get; set; }

        [Inject]
        public IConfigDataService configDataService { get; set; }

        public IEventDispatcher dispatcher { get; private set; }

        /// <summary>
        /// Where the sheet is served from: a folder put in front of sheet when set.
        /// </summary>
        public string provider { get; set; }

        /// <summary>
        /// Relative path of the launch sheet; when unset, the main sheet of the variation
        /// definition is loaded.
        /// </summary>
        public string sheet { get; set; }

        /// <summary>
        /// The sheet last requested, which patches are laid over.
        /// </summary>
        private string loadedSheet;

        /// <summary>
        /// loading is true from a request until its callback arrives, or while the model waits for
        /// the variation patches. ready is true only between a successful SetJSON and the next
        /// Clear or LoadSheet.
        /// </summary>
        public bool loading { get; private set; }
        public bool ready { get; private set; }
        /// <summary>
        /// The last text that parsed. Patch lays new sheets over this text, so successive patches
        /// build on one another.
        /// </summary>
        public string json { get; private set; }
        public LaunchSpreadsheetJSON spreadsheetData { get; set; }

        /// <summary>
        /// These getters hand out the live collections, which Clear and Build empty and refill in
        /// place, so a reference taken earlier still shows the current sheet after a reload.
        /// </summary>
        public Dictionary<string, ObjectiveVO> objectives { get { return _objectives; } }
        public Dictionary<string, ActivityVO> activities { get { return _activities; } }
        public Dictionary<string, VocabVO> vocab { get { return _vocab; } }
        /// <summary>
        /// Any lower-case form of a word to its root word.
        /// </summary>
        public Dictionary<string, string> wordMeterWords { get { return _wordMeterWords; } }
        public Dictionary<string, LanguageVO> languageChoices { get { return _languageChoices; } }
        public List<SkillLevelVO> skillLevels { get { return _skillLevels; } }

        private string SheetPath()
        {
            // For example, provider "sheets/" with sheet "launch.json" gives "sheets/launch.json".
            // With no provider the sheet comes back unchanged, and an empty sheet comes back as it
            // is, which SheetAndPatches reads as "use the main sheet".
            if (string.IsNullOrEmpty(sheet) || string.IsNullOrEmpty(provider))
            {
                return sheet;
            }
            return provider.TrimEnd('/') + "/" + sheet;
        }

        /// <summary>
        /// The sheet and the patches to lay over it, in order: for a named sheet its variation
        /// patches, otherwise the variation definition's main sheet with all its patches.
        /// </summary>
        private List<string> SheetAndPatches()
        {
            string path = SheetPath();
            // The service's list is copied into a new list, so the Insert below never changes the
            // service's own list.
            List<string> urls = variationService == null ? null : (string.IsNullOrEmpty(path) ? variationService.patches : variationService.getPatches(path));
            urls = urls == null ? new List<string>() : new List<string>(urls);
            // The sheet is put first only when it is not already in the list, because LoadSheet
            // treats urls[0] as the base sheet. For example, path "a.json" with patches ["p1"]
            // gives ["a.json", "p1"].
            if (!string.IsNullOrEmpty(path) && !urls.Contains(path))
            {
                urls.Insert(0, path);
            }
            return urls;
        }

        /// <summary>
        /// Leaves loading and loadedSheet alone. With json set to null, a Patch that arrives
        /// afterwards takes its blob as the whole sheet.
        /// </summary>
        public void Clear()
        {
            json = null;
            spreadsheetData = null;
            ready = false;
            _objectives.Clear();
            _activities.Clear();
            _vocab.Clear();
            _wordMeterWords.Clear();
            _languageChoices.Clear();
            _skillLevels.Clear();
        }

        /// <summary>
        /// Downloads the sheet and the variation patches that apply to it, patched in order.
        /// Does nothing while a load is under way.
        /// </summary>
        public void LoadSheet()
        {
            if (loading)
            {
                return;
            }

            List<string> urls = SheetAndPatches();
            // A null patch list means the variation definition has not arrived yet, and the load
            // waits for it. A known but empty list, or no variation service at all, falls through
            // to the error below.
            if (urls.Count == 0 && variationService != null && variationService.patches == null)
            {
                // The variation definition, which names the main sheet, is still downloading:
                // the load starts once its patches are known.
                loading = true;
                // Setting loading first means repeated LoadSheet calls return early and do not add
                // this listener a second time. OnVariationPatches removes the listener.
                variationService.dispatcher.AddListener(VariationServiceEvents.PATCHES_CHANGED, OnVariationPatches);
                return;
            }
            if (urls.Count == 0)
            {
                Debug.LogError("ObjectivesModel: no launch sheet to load");
                return;
            }

            loading = true;
            // ready is cleared as soon as the request goes out, although the old tables stay
            // filled until SetJSON clears them.
            ready = false;
            // The first url is both the base sheet name and the key passed with the request.
            loadedSheet = urls[0];
            patchDownloadService.Request(urls.ToArray(), loadedSheet, OnSheetLoaded);
        }

        private void OnVariationPatches()
        {
            variationService.dispatcher.RemoveListener(VariationServiceEvents.PATCHES_CHANGED, OnVariationPatches);
            // loading has to be cleared before LoadSheet is called again, because LoadSheet
            // returns at once while loading is true.
            loading = false;
            LoadSheet();
        }

        private void OnSheetLoaded(JSONBlobVO result)
        {
            // loading is cleared even when the download fails, so LoadSheet can be called again.
            // On failure the old tables and json stay, and ready stays false.
            loading = false;
            if (result == null || string.IsNullOrEmpty(result.blob))
            {
                Debug.LogError("ObjectivesModel: the launch sheet did not download");
                return;
            }
            SetJSON(result.blob);
        }

        /// <summary>
        /// Downloads one more sheet and patches it over the loaded one.
        /// </summary>
        public void Patch(string sheetID)
        {
            if (string.IsNullOrEmpty(sheetID))
            {
                return;
            }
            patchDownloadService.Request(new string[] { sheetID }, "patch:" + sheetID, result =>
            {
                if (result == null || string.IsNullOrEmpty(result.blob))
                {
                    Debug.LogError("ObjectivesModel: patch did not download: " + sheetID);
                    return;
                }
                // With nothing loaded, the patch becomes the whole sheet. Otherwise patchesService
                // combines the current json with the new blob, naming the two loadedSheet and
                // sheetID; loadedSheet is still null if the sheet only ever came from
                // OverrideJSON.
                string patched = string.IsNullOrEmpty(json) ? result.blob : patchesService.Patch(new string[] { json, result.blob }, new string[] { loadedSheet, sheetID });
                SetJSON(patched);
            });
        }

        /// <summary>
        /// Replaces the sheet with the given JSON, as if it had been downloaded.
        /// </summary>
        public void OverrideJSON(string data)
        {
            // The loading flag is not touched, so a LoadSheet download still in progress will
            // replace this data when it arrives.
            SetJSON(data);
        }

        private void SetJSON(string data)
        {
            LaunchSpreadsheetJSON parsed;
            try
            {
                // Parsing and loading the globals both happen before Clear. If either one throws,
                // the tables, json and ready keep their previous state, so a bad sheet never wipes
                // a good one.
                parsed = JsonConvert.DeserializeObject<LaunchSpreadsheetJSON>(data);
                Globals.Instance.LoadJSON("sheet", data);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                Debug.LogError("ObjectivesModel: error loading the launch sheet");
                return;
            }

            // Config rows are passed to configDataService, which Clear does not reset.
            Clear();
            json = data;
            // The JSON text "null" deserializes to null. An empty sheet object is used in its
            // place, so Build adds nothing.
            spreadsheetData = parsed ?? new LaunchSpreadsheetJSON();
            Build(spreadsheetData);

            // The process data service fills the resource model from spreadsheetData and then
            // resolves both models. Without it, only this model's value objects are resolved.
            if (processDataService != null)
            {
                processDataService.ProcessData();
            }
            else
            {
                ResolveAllData();
            }

            // READY comes last, so its listeners see both the built tables and the resource model
            // already filled.
            ready = true;
            dispatcher.Dispatch(ObjectivesEvent.READY);
        }

        private void Build(LaunchSpreadsheetJSON data)
        {
            if (data.config != null)
            {
                foreach (LaunchSpreadsheetJSON.ConfigRow row in data.config)
                {
                    configDataService.Add(row.id, row.value);
                }
            }

            // Activities must be built before objectives, because objectives look their activities
            // up in _activities.
            if (data.activities != null)
            {
                foreach (ActivitiesJSON row in data.activities)
                {
                    _activities[row.id] = MakeActivity(row);
                }
            }

            if (data.objectives != null)
            {
                foreach (LaunchSpreadsheetJSON.ObjectiveRow row in data.objectives)
                {
                    ObjectiveVO vo = new ObjectiveVO() { id = row.id };
                    if (row.activities != null)
                    {
                        foreach (string activityID in row.activities)
                        {
                            ActivityVO activity;
                            // Activity ids are trimmed before the lookup, so " a1" matches "a1",
                            // but objective ids are used as written. An unknown activity is logged
                            // and skipped, and the objective is still added.
                            if (_activities.TryGetValue(activityID.Trim(), out activity))
                            {
                                vo.activities.Add(activity);
                            }
                            else
                            {
                                Debug.LogWarning("Objective " + row.id + " names an unknown activity: " + activityID);
                            }
                        }
                    }
                    _objectives[row.id] = vo;
                }
            }

            if (data.skill_level != null)
            {
                foreach (LaunchSpreadsheetJSON.SkillLevelRow row in data.skill_level)
                {
                    SkillLevelVO vo = new SkillLevelVO() { id = row.id, rootAdventure = row.root_adventure };
                    if (!string.IsNullOrEmpty(row.objectives))
                    {
                        // For example, "o1|o2||o3" gives ["o1", "o2", "o3"]: empty entries are
                        // dropped and each id is trimmed. The ids are not checked against
                        // _objectives.
                        foreach (string objectiveID in row.objectives.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            vo.objectives.Add(objectiveID.Trim());
                        }
                    }
                    _skillLevels.Add(vo);
                }
            }

            if (data.vocab != null)
            {
                foreach (LaunchSpreadsheetJSON.VocabRow row in data.vocab)
                {
                    _vocab[row.id] = new VocabVO() { id = row.id, packURL = row.pack_url, imageURL = row.image_url };
                }
            }

            if (data.languages != null)
            {
                foreach (LaunchSpreadsheetJSON.LanguageRow row in data.languages)
                {
                    _languageChoices[row.id] = new LanguageVO() { id = row.id };
                }
            }

            if (data.word_meter != null)
            {
                foreach (LaunchSpreadsheetJSON.WordMeterRow row in data.word_meter)
                {
                    // The root id maps to itself in lower case. For example, row "Run" with words
                    // "runs|Running" maps "run", "runs" and "running" to "Run". When two rows
                    // share a form, the later row wins.
                    _wordMeterWords[row.id.ToLower()] = row.id;
                    if (!string.IsNullOrEmpty(row.words))
                    {
                        foreach (string word in row.words.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            _wordMeterWords[word.Trim().ToLower()] = row.id;
                        }
                    }
                }
            }
        }

        private static ActivityVO MakeActivity(ActivitiesJSON row)
        {
            ActivityVO vo = new ActivityVO(row.id);
            vo.name = row.name;
            vo.description = row.description;
            vo.iconURL = row.icon_url;
            vo.bwIconURL = row.bw_icon_url;
            vo.unlock = row.unlock;
            vo.backgroundColor = ParseColor(row.background_color);
            vo.loadingImage = row.loading_image;
            vo.loadingHint = row.loading_hint;
            vo.grammarConcept = row.grammar_concept;
            vo.first_time_reward = row.first_time_reward;
            vo.subsequent_reward = row.subsequent_reward;
            vo.showCompletionPopup = row.show_completion_popup;
            vo.unique_word_count = row.unique_word_count;
            vo.totalQuests = row.total_quests;
            vo.speed_mod = row.speed_mod;
            vo.accuracy_mod = row.accuracy_mod;
            vo.speed_mod_gate = row.speed_mod_gate;
            vo.accuracy_mod_gate = row.accuracy_mod_gate;
            vo.dual_mod_gate = row.dual_mod_gate;
            vo.is_assesment = row.is_assesment;
            // words_learned can be null in the sheet, in which case an empty string is passed
            // instead.
            vo.OnWordsLearnedChanged(row.words_learned ?? string.Empty);
            return vo;
        }

        /// <summary>
        /// "#RRGGBB" or "#RRGGBBAA"; white when empty or malformed.
        /// </summary>
        private static Color ParseColor(string hex)
        {
            if (!string.IsNullOrEmpty(hex))
            {
                // TrimStart removes every leading '#'. HexNumber does not accept a "0x" prefix,
                // and eight hex digits always fit in a uint.
                string h = hex.TrimStart('#');
                uint v;
                if ((h.Length == 6 || h.Length == 8) && uint.TryParse(h, System.Globalization.NumberStyles.HexNumber, null, out v))
                {
                    if (h.Length == 6)
                    {
                        // Six digits get an opaque alpha byte. For example, "#FF8000" becomes
                        // 0xFF8000FF, which gives r 1, g 128/255 ≈ 0.502, b 0, a 1.
                        v = (v << 8) | 0xFF;
                    }
                    return new Color(((v >> 24) & 0xFF) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
                }
                Debug.LogWarning("Not a colour: " + hex);
            }
            return new Color(1f, 1f, 1f, 1f);
        }

        public override IBaseVO getVOByID(string tableID, string tableName)
        {
            base.getVOByID(tableID, tableName);
            if (string.IsNullOrEmpty(tableID) || string.IsNullOrEmpty(tableName))
            {
                return null;
            }
            // The table name is matched case-insensitively and in singular or plural form, while
            // ids must match exactly. A null here lets LinkExpression go on to ask the next model.
            switch (tableName.ToLower())
            {
                case "activity":
                case "activities":
                    return _activities.ContainsKey(tableID) ? _activities[tableID] : null;
                case "objective":
                case "objectives":
                    return _objectives.ContainsKey(tableID) ? _objectives[tableID] : null;
                case "vocab":
                    return _vocab.ContainsKey(tableID) ? _vocab[tableID] : null;
                case "language":
                case "languages":
                    return _languageChoices.ContainsKey(tableID) ? _languageChoices[tableID] : null;
                case "skill_level":
                    // Find returns the first skill level with that id, or null when there is none.
                    return _skillLevels.Find(s => s.id == tableID);
            }
            return null;
        }

        public override void ResolveAllData()
        {
            // Resolves the value objects in table order: activities, objectives, vocabulary,
            // languages, then skill levels. It is called by ProcessDataService, or by SetJSON when
            // there is no process data service.
            foreach (ActivityVO vo in _activities.Values)
            {
                ResolveSingle(vo);
            }
            foreach (ObjectiveVO vo in _objectives.Values)
            {
                ResolveSingle(vo);
            }
            foreach (VocabVO vo in _vocab.Values)
            {
                ResolveSingle(vo);
            }
            foreach (LanguageVO vo in _languageChoices.Values)
            {
                ResolveSingle(vo);
            }
            foreach (SkillLevelVO vo in _skillLevels)
            {
                ResolveSingle(vo);
            }
        }
    }
}
