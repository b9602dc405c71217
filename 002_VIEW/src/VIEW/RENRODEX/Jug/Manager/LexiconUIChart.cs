/*
 * Renders one lexicon chart: an optional underlined title and a grid of columns, each holding a
 * title label and a grid of entries. SetupChart is the entry point, called by the menu right after
 * the object is instantiated, while Start later sizes the centering container from the nearest
 * panel and may switch the column grid to two per line. Underlining, blank-entry detection and the
 * blank replacement text all come from sheet.config values in Globals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Manager {
	public class LexiconUIChart : MonoBehaviour {
		public UILabel ChartTitleLabel;
		public UIGrid ColumnGrid;
		public GameObject ChartColumnPrefab;
		public GameObject ChartEntryPrefab;
		public GameObject ChartEmptyEntryPrefab;
		public UIWidget CenteringContainer;

		void Start() {
			SetDefinitionMaxWidth();
		}

		void Update() {

		}

		private void SetChartTitle(string chartTitle) {

			if(ChartTitleLabel != null) {
				// The [u] and [/u] tags are NGUI label markup for underlined text.
				ChartTitleLabel.text = Globals.Instance.Get<bool>("sheet.config.underline_lexicon_chart_title.value") ? "[u]" + chartTitle + "[/u]" : chartTitle;
			}
		}

		private void AddColumn(string title, string[] entries) {
			var colObject = NGUITools.AddChild(ColumnGrid.gameObject, ChartColumnPrefab);

			int num = 0;
			UILabel tLabel = colObject.GetComponentInChildren<UILabel>();
			tLabel.text = Globals.Instance.Get<bool>("sheet.config.underline_lexicon_chart_column_titles.value") ? "[u]" + title + "[/u]" : title;
			UIGrid entryGrid = colObject.GetComponentInChildren<UIGrid>();

			// Numeric titles, such as the position keys given to untitled columns, hide the title
			// and move the entry grid up by the label's height to fill the gap.
			if(int.TryParse(title, out num)) {
				tLabel.gameObject.SetActive(false);
				entryGrid.transform.localPosition = new Vector3(entryGrid.transform.localPosition.x, entryGrid.transform.localPosition.y + tLabel.height, entryGrid.transform.localPosition.z);
			}

			foreach(string s in entries) {
				//LexiconUIChart: Added setting to replace empty definitions output to [--] and GameObject for empty definitions too 
				bool isBlank = s == Globals.Instance.Get<string>("sheet.config.lexicon_empty_chart_entry.value");
				if(isBlank && (Globals.Instance.Get<bool>("sheet.config.lexicon_use_empty_icon_chart.value"))) {
					// Instantiated and parented by hand instead of through AddChild, so scale and
					// position are reset afterwards.
					GameObject emptyEntry = GameObject.Instantiate(ChartEmptyEntryPrefab);
					emptyEntry.transform.parent = entryGrid.transform;
					emptyEntry.transform.localScale = Vector3.one;
					emptyEntry.transform.localPosition = Vector3.zero;
				} else {
					GameObject entryObject = NGUITools.AddChild(entryGrid.gameObject, ChartEntryPrefab);

					entryObject.GetComponentInChildren<UILabel>().text = isBlank ? Globals.Instance.Get<string>("sheet.config.lexicon_empty_chart_replace.value") : s;
				}
				
			}

			entryGrid.repositionNow = true;
		}

		private void AddChart(Dictionary<string, string[]> columns) {
			foreach(KeyValuePair<string, string[]> kvp in columns) {
				AddColumn(kvp.Key, kvp.Value);
			}

			ColumnGrid.repositionNow = true;
		}

		public void SetupChart(string title, Dictionary<string, string[]> columns) {
			SetChartTitle(title);
			AddChart(columns);
		}

		void SetDefinitionMaxWidth() {
			UIPanel targetPanel = null;
			Transform checkTransform = transform;

			while(targetPanel == null) {
				targetPanel = checkTransform.GetComponentInParent<UIPanel>();
				checkTransform = checkTransform.parent;
			}

			if(CenteringContainer != null) {
				// E.g. a 1800-wide panel gives 1700, which is below 1900, so columns wrap two per
				// line.
				CenteringContainer.width = Mathf.FloorToInt(targetPanel.width) - 100;	//100 for the 50 padding from table widget on both sides

				if(CenteringContainer.width < 1900 && ColumnGrid != null) {
					ColumnGrid.maxPerLine = 2;
				}
			}
		}
	}
}
