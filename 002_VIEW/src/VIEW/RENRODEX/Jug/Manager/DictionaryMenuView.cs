/*
 * Lists word counts in a scrolling grid of prefab rows, one row per word in the global progress
 * dictionary. SetupWords adds rows for new words and updates counts on existing ones, and the grid
 * is repositioned once in the next LateUpdate. init must run before SetupWords, because it creates
 * the list that tracks which words already have rows.
 */
using System.Collections.Generic;

using UnityEngine;
using strange.extensions.dispatcher.api;
using strange.extensions.injector.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Manager
{
    public class DictionaryMenuView : BaseMenuView
    {
        [Inject]
        public IManagerModel model { get; set; }

        [Inject]
        public EnvModel env { get; set;}

        [Inject]
        public IQAModel qaModel { get; set;}

        [Inject]
        public IConfigDataService configs { get; set;}

        public GameObject wordPrefab;
        public UIScrollView scrollView;

        public UIGrid grid;

        public static readonly string CLOSE = "CLOSE";
        public static readonly string OPEN = "OPEN";

        private List<string> wordsInGrid;

        private bool reposition;

        public override void init()
        {
            wordsInGrid = new List<string>();

            base.init();
        }

        public void SetupWords()
        {
            // Each key becomes a row's name and first label, and each value becomes the second
            // label's text.
            Dictionary<string, int> words = Globals.Instance.Get<Dictionary<string, int>>("progress.words.dict");

            foreach ( KeyValuePair<string, int> pair in words )
            {
                if ( !wordsInGrid.Contains(pair.Key))
                {
                    GameObject wordObj = GameObject.Instantiate(wordPrefab);
                    UILabel[] labels = wordObj.GetComponentsInChildren<UILabel>();
                    wordObj.name = pair.Key;
                    labels [0].text = pair.Key;
                    labels [1].text = pair.Value.ToString();

                    // Assigning parent keeps the world transform, so local position, rotation and
                    // scale are reset to place the row in grid space.
                    wordObj.transform.parent = grid.transform;
                    wordObj.transform.localPosition = Vector3.zero;
                    wordObj.transform.localRotation = Quaternion.identity;
                    wordObj.transform.localScale = Vector3.one;
                    grid.sorting = UIGrid.Sorting.Alphabetic;
                    wordsInGrid.Add(pair.Key);
                }
                else
                {
                    // Existing rows are found by name across the whole scene, which relies on each
                    // row being named after its word.
                    GameObject wordAlreadyExists = GameObject.Find(pair.Key);
                    UILabel[] labels = wordAlreadyExists.GetComponentsInChildren<UILabel>();
                    labels [1].text = pair.Value.ToString();
                }
            }

            // Repositioning waits for LateUpdate, so several SetupWords calls in one frame lay out
            // the grid only once.
            reposition = true;
        }

        private void LateUpdate()
        {
            if ( reposition )
            {
                reposition = false;
                grid.Reposition();
            }
        }
        /// <summary>
        /// Destroys every grid row and empties the tracking list, so the next SetupWords builds all
        /// rows again.
        /// </summary>
        private void Clear()
        {
            List<Transform> li = grid.GetChildList();
            foreach ( Transform t in li )
            {
                GameObject.Destroy(t.gameObject);
            }
            wordsInGrid = new List<string>();
        }

        private void SelfOpen()
        {
            dispatcher.Dispatch(OPEN);
        }

        private void SelfHide()
        {
            dispatcher.Dispatch(CLOSE);
        }
    }
}
