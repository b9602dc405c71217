/*
 * Extends IBaseModel with a sheet-backed model: provider and sheet strings, calls to load, patch
 * by sheet id or override the JSON, loading and ready flags, and parsed dictionaries of
 * objectives, activities, vocab, word-meter words and language choices.
 */
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Common
{
	/**
	 * Model holding the definition of objectives loaded from a sheet.
	 */
	public interface IObjectivesModel : IBaseModel
	{
		strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; }

        string provider { get; set; }
        string sheet { get; set; }
        void Clear();
        void LoadSheet();
        void Patch(string sheetID);
        void OverrideJSON(string data);
        bool loading { get; }
        bool ready { get; }
        string json { get; }
        LaunchSpreadsheetJSON spreadsheetData { get; set; }
        /// <summary>
        /// The dictionaries are read-only and keyed by string; among the parsed data members, only
        /// spreadsheetData has a setter.
        /// </summary>
        Dictionary<string, ObjectiveVO> objectives { get; }
        Dictionary<string, ActivityVO> activities { get; }
        Dictionary<string, VocabVO> vocab { get; }
        Dictionary<string, string> wordMeterWords { get; }
        Dictionary<string, LanguageVO> languageChoices { get; }
        List<SkillLevelVO> skillLevels { get; }
	}
}
