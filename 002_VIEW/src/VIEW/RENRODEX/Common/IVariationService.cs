/*
 * Declares where string patches come from: a general patch list, per-sheet patches, a
 * VariationJSON definition, native-language patch handling, and a dispatcher.
 */
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    /*
    * Provides the patches used to adjust the displayed strings.
    * */
    public interface IVariationService
    {
        List<string> patches { get; }

        List<string> getPatches(string sheetID);

        IEventDispatcher dispatcher { get; }

        VariationJSON variationDefinition { get; }

        void SetNativePatches(string lang);

        List<string> GetNativePatches(string lang);

        /// <summary>
        /// Native support is checked per Unity SystemLanguage, while SetNativePatches and
        /// GetNativePatches take a language string.
        /// </summary>
        bool NativeLanguageSupport(SystemLanguage language);

        List<SystemLanguage> GetNativeLanguages();
    }
}
