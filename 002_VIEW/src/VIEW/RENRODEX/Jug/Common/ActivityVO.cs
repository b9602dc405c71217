/*
 * Holds one activity's sheet data and turns its packed strings into usable values. Speed and
 * accuracy mods are underscore-separated triples parsed into int or float arrays. Mod gates have
 * the form kind(p1,p2,...) and are split into a ModGateType and its parameters. Availability comes
 * from global flags and a resource count read through Globals.Instance, so results depend on
 * global state at call time. The words-learned dictionary is rebuilt from a pipe-separated list
 * each time OnWordsLearnedChanged runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using System.Security.Cryptography;
using Facebook.Unity;
using System.Linq;

namespace VIEW.RENRODEX.Jug.Common 
{	
    public class ActivityVO : JugItemBaseVO
    {
        //
        // VO Construction
        //
        public ActivityVO(string _id)
        {
            id = _id;
            errors = new List<string>();
        }

        //
        // JugItemBase classes
        //

        public Color backgroundColor { get; set; }
        public string loadingImage { get; set; }
        public string loadingHint { get; set; }
        public string grammarConcept { get; set; }

        public string first_time_reward {get;set;}
        public string subsequent_reward {get;set;}
        public bool showCompletionPopup {get;set;}

        /// <summary>
        /// Null until OnWordsLearnedChanged first runs; only that method replaces it, and its keys
        /// are foreign words.
        /// </summary>
        public Dictionary<string, WordsLearned> words_learned { get; private set; }
        public int unique_word_count { get; set; }
        public int totalQuests {get;set;}
        public int completedQuests {get;set;}
        public bool attempted {get;set;}
        
        /// <summary>
        /// Underscore-separated triple such as "1_2_3", read by _ModStringsToInts; accuracy_mod
        /// uses the same format, read as percentages. "0", empty or null means no mods.
        /// </summary>
        public string speed_mod {get;set;}
        public bool reset_on_start {get;set;}
        public string accuracy_mod {get;set;}

        // New Mod Gate Scheme
        public string speed_mod_gate {get;set;}
        public string accuracy_mod_gate {get;set;}
        public string dual_mod_gate {get;set;}

        public bool is_assesment {get;set;}

        /// <summary>
        /// Splits the gate for the given mod type at '(', ',' and ')' and drops empty pieces, so
        /// "kind(30,2)" gives ["kind","30","2"]. Pieces are not trimmed, so "kind(30, 2)" yields "
        /// 2". An unknown mod type logs a warning and returns null, as an unset gate does.
        /// </summary>
        private string[] getModGateParts(string modType)
        {
            string gate = null;

            if (modType == ActivityState.SPEED)
            {
                gate = speed_mod_gate;
            }
            else if (modType == ActivityState.ACCURACY)
            {
                gate = accuracy_mod_gate;
            }
            else if (modType == ActivityState.DUAL)
            {
                gate = dual_mod_gate;
            }
            else
            {
                Debug.LogWarning("ActivityVO::getGateForMod(): unknown modType " + modType);
            }

            if (string.IsNullOrEmpty(gate))
            {
                return null;
            }

            string[] splitVals = gate.Split(new string[] { "(", ",", ")" }, System.StringSplitOptions.RemoveEmptyEntries);

            return splitVals;
        }

        /// <summary>
        /// The first gate piece is upper-cased and parsed as a ModGateType name. A missing gate
        /// gives NONE; a name that is not an enum member also gives NONE and logs an error.
        /// </summary>
        public ModGateType getGateTypeForMod(string modType)
        {
            string[] parts = getModGateParts(modType);

            if (parts != null && parts.Length>0)
            {
                ModGateType gt = ModGateType.NONE;
                string gtStr = parts[0].ToUpper();
                try
                {
                    gt = (ModGateType)System.Enum.Parse(typeof(ModGateType), gtStr);
                }
                catch (Exception ex)
                {
                    Debug.LogError("Could not parse the mod gate string " + gtStr + " as a ModGateType");
                    return ModGateType.NONE;
                }
                
                return gt;
            }

            return ModGateType.NONE;
        }

        /// <summary>
        /// Returns the gate pieces after the type name, e.g. ["30","2"] for "kind(30,2)"; null when
        /// the mod type has no gate.
        /// </summary>
        public string[] getGateParamsForMod(string modType)
        {
            string[] parts = getModGateParts(modType);
            if (parts!=null && parts.Length>0)
            {
                return parts.Skip(1).ToArray();
            }
            return null;
        }

        /// <summary>
        /// False only when both mod strings are exactly "0"; a null or empty mod string still
        /// allows mods.
        /// </summary>
        public bool AllowMods()
        {
            return !(speed_mod == "0" && accuracy_mod == "0");
        }

        public int   stars       { get; set; }
        
        /// <summary>
        /// Turns "50_100_150" into [0.5, 1.0, 1.5] by dividing each part by 100. Null, empty, "0"
        /// or fewer than three parts give null; parts after the third are ignored.
        /// </summary>
        private float[] _ModStringsToFloats(string modString)
        {
            if (modString == null)
                return null;
            if (modString == string.Empty)
                return null;
            if (modString == "0")
                return null;
            
            string[] vals = modString.Split('_');
            float[] modPerc = new float[3];
            
            if (vals.Length<3)
                return null;

            for (int i=0;i<3;i++)
            {
                // float.Parse reads dot decimals whatever the culture, and throws on non-numeric
                // parts; the exception is not caught here.
                modPerc[i] = float.Parse(vals[i], System.Globalization.CultureInfo.InvariantCulture)/100.0f;
            }

            return modPerc;
        }

        /// <summary>
        /// Same rules as _ModStringsToFloats without the division: "1_2_3" gives [1, 2, 3], and
        /// int.Parse throws on a non-numeric part.
        /// </summary>
        private int[] _ModStringsToInts(string modString)
        {
            if (modString == null)
                return null;
            if (modString == string.Empty)
                return null;
            if (modString == "0")
                return null;

            string[] vals = modString.Split('_');
            int[] modPerc = new int[3];

            if (vals.Length<3)
                return null;

            for (int i=0;i<3;i++)
            {
                modPerc[i] = int.Parse(vals[i]);
            }

            return modPerc;
        }
        
        public int[] getSpeedMods()
        {
            return _ModStringsToInts(speed_mod);
        }

        public float[] getAccuracyMods()
        {
            return _ModStringsToFloats(accuracy_mod);
        }
        
        /// <summary>
        /// The first check that passes returns true, in this order: QA unlock-all;
        /// unlock-on-subscribe with a subscription; no-purchase environment with
        /// unlock-on-subscribe; an empty unlock. Otherwise the resource named by unlock must have a
        /// positive count: unlock "pack1" reads progress.resources.pack1, and a count of 0 gives
        /// false. The bool comes back boxed as object.
        /// </summary>
        public object Available()
        {
            if (Globals.Instance.Get<bool>("progress.QA.unlock_all"))
                return true;
            
            if (Globals.Instance.Get<bool>("sheet.config.unlock_all_on_subscribe.value") && Globals.Instance.Get<bool>("hasSubscription"))
                return true;
                
            if (Globals.Instance.Get<bool>("env.noPurchaseNecessary") && Globals.Instance.Get<bool>("sheet.config.unlock_all_on_subscribe.value"))
                return true;

            if (string.IsNullOrEmpty(unlock))
                return true;

            return Globals.Instance.Get<int>("progress.resources."+unlock) > 0;
        }
        
        /// <summary>
        /// Starts a new dictionary, so entries from an earlier call do not survive. Each
        /// '|'-separated entry needs an '@'. The text before the first '@' is the practice word id
        /// used to look up the foreign, native and image strings, so "w1@x|w2@y" looks up w1 and
        /// w2.
        /// </summary>
        public void OnWordsLearnedChanged(string sheet_words_learned)
        {
            words_learned = new Dictionary<string, WordsLearned>();
            List<string> allPracticeWordsRaw = new List<string>(sheet_words_learned.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries));
            foreach (string s in allPracticeWordsRaw)
            {
                if (s.Contains("@"))
                {
                    string words_raw = s.Substring(0, s.IndexOf('@'));
                    WordsLearned wl = new WordsLearned(words_raw);
                    wl.learnedWord = Globals.Instance.Get<string>("sheet.practice_words." + words_raw + ".foreign");
                    wl.nativeWord = Globals.Instance.Get<string>("sheet.practice_words." + words_raw + ".native");
                    wl.imageURL = Globals.Instance.Get<string>("sheet.practice_words." + words_raw + ".image");
                    
                    // Two ids that share a foreign word leave a single entry holding the later
                    // one.
                    if (!words_learned.ContainsKey(wl.learnedWord))
                    {
                        words_learned.Add(wl.learnedWord, wl);
                    }
                    //if this step has the same word as a previous step, its just a repeat play
                    else
                    {
                        words_learned[wl.learnedWord] = wl;
                    }
                    
                }
                else if (!string.IsNullOrEmpty(s) && s!=" ")
                {
                    // Entries without '@' are skipped; only those that are not a lone space are
                    // reported.
                    Debug.LogWarning("Practice word " + s + " is not formatted properly");
                }
            }
        }
        
    }
}
