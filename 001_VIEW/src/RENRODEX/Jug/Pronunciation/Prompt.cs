/*
 * Renders the prompt sentence on a UILabel, coloring each word by the recording's ratings and
 * giving it a background that carries its timing and highlight flag. Listener reruns whenever the
 * text, audio, ratings, worst word or highlight set change in Globals, but only while the object
 * is active. OnEnable reruns it so changes made while hidden are applied. Words from Data.Words
 * are matched case-insensitively in the sentence, and the backgrounds are rebuilt from scratch
 * each time.
 */
using System.Collections.Generic;
using VIEW.RENRODEX.Common.Model;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
    public class Prompt : MonoBehaviour
    {
        private UILabel label;

        private Color defaultTextColor = Color.white;
        private Color defaultBackgroundColor = Color.black;

        private List<GameObject> backgrounds = new List<GameObject>();


        private Color correctWord = Color.green;
        private Color incorrectWord = Color.yellow;
        private Color worsttWord = Color.red;

        private void Start()
        {
            label = GetComponent<UILabel>();

            var g = Globals.Instance;
            g.AddListener("runtime.pronunciation.data.text", Listener, false);
            g.AddListener("runtime.pronunciation.data.audio", Listener, false);
            g.AddListener("runtime.pronunciation.recording.ratings", Listener, false);
            g.AddListener("runtime.pronunciation.recording.worst", Listener, false);
            g.AddListener("runtime.pronunciation.data.highlight", Listener, true);
        }

        void OnEnable()
        {
            // label is null until Start runs, and OnEnable fires before the first Start, so the
            // first enable skips the rebuild.
            if (label != null)
            {
                this.Listener();
            }
        }

        private void Listener()
        {
            if (!this.gameObject.activeInHierarchy)
            {
                return;
            }

            string t = Globals.Instance.Get<string>("runtime.pronunciation.data.text");
            bool[] ratings = Globals.Instance.Get<bool[]>("runtime.pronunciation.recording.ratings");
            int worst = Globals.Instance.Get<int>("runtime.pronunciation.recording.worst");
            HashSet<string> highlight = Globals.Instance.Get<HashSet<string>>("runtime.pronunciation.data.highlight");

            Color[] c = GetColors(ratings, worst);

            //this is only for finding the string. We still need the original string with periods.
            string key = t.ToLower();


            // Words are lowercased to match the lowercased key; colors, highlight flags and
            // Data.Timings are all paired with words by their position in Data.Words.
            string[] pieces = Data.Words.ToArray();
            for (int i = 0; i < pieces.Length; i++)
            {
                pieces[i] = pieces[i].ToLower();
            }

            bool[] highlighted = new bool[pieces.Length];
            for (int i = 0; i < pieces.Length; i++)
            {
                highlighted[i] = highlight.Contains(pieces[i].ToLower());
            }

            List<LabelUtils.Indices> indices;
            string colored = LabelUtils.SetWordColor(t, key, pieces, c, defaultTextColor, null, out indices);
            label.text = colored;

            var prefab = Resources.Load<GameObject>("PronunciationPromptBackground");

            DestroyOldBackgrounds();

            backgrounds = LabelUtils.AddWordBackgrounds(this.gameObject, prefab, label, indices, highlighted, Data.Timings);
        }

        private Color[] GetColors(bool[] ratings, int worst)
        {
            Color[] c = new Color[ratings.Length];
            for (int i = 0; i < ratings.Length; i++)
            {
                // A true rating flags a word: the word at index worst turns red, other flagged
                // words turn yellow, and unflagged words turn green. Example: ratings {false,
                // true, true} with worst 2 gives green, yellow, red; a worst index whose rating is
                // false stays green.
                if (i == worst && ratings[i])
                {
                    c[i] = worsttWord;
                }
                else if (ratings[i])
                {
                    c[i] = incorrectWord;
                }
                else
                {
                    c[i] = correctWord;
                }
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

    }
}
