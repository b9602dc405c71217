/*
 * Fills a grid at startup with one list item for each available tag of the current adventure
 * level, then sorts the grid alphabetically. Each item's data provider is bound to that tag's
 * lexicon sheet entry and its progress entry. Each tag's found flag is also registered with
 * persistence.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;
using System.Collections.Generic;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Views;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class TouchTagListView : MonoBehaviour
    {
        public GameObject ListItemPrefab;
        public UIGrid ListGrid;

        void Start()
        {
            HashSet<string> tags = Globals.Instance.Get<HashSet<string>>(SheetHeaders.RUNTIME_ADV_AVAILABLE_TAGS);
            string lexicon_id = Globals.Instance.Get<string>(SheetHeaders.RUNTIME_ADV_LEVEL_NAME);
            // For a level id L and a tag T, the found key becomes progress.exploreit.L.T.found.
            string lexicon_progress_parent = "progress.exploreit." + lexicon_id;

            foreach (string tag in tags)
            {
                Transform newListItem = NGUITools.AddChild(ListGrid.gameObject, ListItemPrefab).transform;
                // The item is named after its tag, which is what the alphabetic grid sort orders
                // by.
                newListItem.gameObject.name = tag;
                PersistenceShim.Instance.Persist(lexicon_progress_parent + "." + tag + ".found", null, false);

                GameObject listItemObj = newListItem.gameObject;
                Dictionary<string, string> parents = new Dictionary<string, string>();
                parents.Add("sheet", "sheet.lexicon." + tag);
                parents.Add("progress", lexicon_progress_parent + "." + tag);

                Util.SetDataProviderParent(listItemObj, parents);
            }

            ListGrid.sorting = UIGrid.Sorting.Alphabetic;
            // repositionNow makes the grid lay out its new children on its next update.
            ListGrid.repositionNow = true;
        }
    }
}
