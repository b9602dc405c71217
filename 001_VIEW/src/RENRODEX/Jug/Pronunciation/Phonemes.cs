/*
 * Shows the phonemes of the latest recording in IPA on a UILabel, each one colored by its score,
 * and plays a phoneme's sound when it is clicked. Whenever the phoneme list or the score list
 * changes in Globals, Listener rebuilds the markup through LabelUtils.SetWordColor and replaces
 * the backgrounds from AddWordBackgrounds. A click resolves to the url index written by
 * SetWordColor, and the phoneme at that index is dispatched as PLAY_PHONEME_AUDIO.
 */
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
    public class Phonemes : MonoBehaviour
    {
        private UILabel label;

        private Color defaultTextColor = Color.white;

        /// <summary>
        /// Backgrounds created by the last Listener call, destroyed before new ones are made.
        /// </summary>
        private List<GameObject> backgrounds = new List<GameObject>();

        private Color correct = Color.green;
        private Color incorrect = Color.red;

        void Start()
        {
            label = GetComponent<UILabel>();

            var g = Globals.Instance;
            g.AddListener("runtime.pronunciation.recording.phonemes", Listener, true);
            g.AddListener("runtime.pronunciation.recording.phonemeScores", Listener, true);
        }

        void Listener()
        {
            var keys = Globals.Instance.Get<string[]>("runtime.pronunciation.recording.phonemes");
            var scores = Globals.Instance.Get<float[]>("runtime.pronunciation.recording.phonemeScores");


            Color[] colors = GetColors(scores);

            //Convert phonemes to IPA
            string[] values = new string[keys.Length];
            for (int i = 0; i < keys.Length; i++)
            {
                values[i] = PhonemeConverter.Arp2Ipa(keys[i]);
            }

            string[] phonemes = new string[keys.Length];
            // Each phoneme is wrapped in backslashes and separated from the next by a space, so
            // phonemes p and q give \p\ \q\, and pieces holds \p\ and \q\ to match them in order.
            string new_text = "\\";
            for (int i = 0; i < values.Length; i++)
            {
                new_text += values[i];
                if (i < values.Length - 1)
                {
                    new_text += "\\ \\";
                }

                phonemes[i] = "\\" + values[i] + "\\";
            }
            new_text += "\\";

            // Text and key are the same string here, because there is no case difference to
            // ignore.
            string key = new_text;

            List<LabelUtils.Indices> indices;
            string colored = LabelUtils.SetWordColor(key, new_text, phonemes, colors, defaultTextColor, null, out indices);
            label.text = colored;

            var prefab = Resources.Load<GameObject>("PronunciationPhonemeBackground");

            DestroyOldBackgrounds();

            backgrounds = LabelUtils.AddWordBackgrounds(this.gameObject, prefab, label, indices, null, null);
        }

        private Color[] GetColors(float[] scores)
        {
            Color[] c = new Color[scores.Length];
            for (int i = 0; i < scores.Length; i++)
            {
                // Color.Lerp clamps the score to 0..1, so 0.5 gives (0.5, 0.5, 0) and scores
                // outside the range give pure red or pure green.
                c[i] = Color.Lerp(incorrect, correct, scores[i]);
            }
            return c;
        }

        private void DestroyOldBackgrounds()
        {
            foreach (GameObject go in backgrounds)
            {
                Destroy(go);
            }
            backgrounds.Clear();

        }

        void OnClick()
        {
            string pos = label.GetUrlAtPosition(UICamera.lastWorldPosition);
            if (pos == null)
            {
                return;
            }

            // Negative values come from the empty [url=-1] tag that SetWordColor puts at the
            // start, so they are ignored; other values are phoneme positions.
            int indent = System.Convert.ToInt32(pos);
            if (indent < 0)
            {
                return;
            }


            Dispatcher.Instance.Dispatch("PLAY_PHONEME_AUDIO", Data.GetPhonemeAt(indent));
        }
    }
}
