/*
 * Keeps one on-screen label per tracked scene object, creating it from a prefab on first request
 * and afterwards only toggling it active. Each frame Update reads each active label's distance and
 * occlusion from the target's VocabLabelView and disables the widgets of far or occluded labels.
 * It then re-sorts all labels by distance and, when the order changed, rewrites widget depths so
 * nearer labels draw above farther ones. SetLabels is the bulk entry point, and label text comes
 * from the injected IVocabLabelModel by the target view's id.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class VocabManagerView : View
	{
		private UILabelPrefabContainer labelPrefabContainer;
		/// <summary>
		/// Keyed by the target scene object, not the label instance; entries survive TurnLabelOff
		/// and are removed only by Clear.
		/// </summary>
		private Dictionary<GameObject, LabelParts> labels = new Dictionary<GameObject, LabelParts>();
		/// <summary>
		/// Same LabelParts objects as labels, kept in ascending distance order by SortLabels;
		/// inactive labels stay in it with their last distance.
		/// </summary>
		private List<LabelParts> sortedLabels = new List<LabelParts>();
		/// <summary>
		/// Set when a label is added or SortLabels swaps two entries; tells Update to reassign
		/// widget depths.
		/// </summary>
		private bool orderDirty;

		[Inject]
		public IVocabLabelModel model{ get; set;}

		[HideInInspector]
		public float maxDistance = 10f;

		public void init()
		{
			// Must run before TurnLabelOn, which instantiates labelPrefabContainer.LabelPrefab.
			labelPrefabContainer = this.GetComponent<UILabelPrefabContainer>() as UILabelPrefabContainer;
		}

		private void Update()
		{
			foreach(KeyValuePair<GameObject, LabelParts> pair in labels)
			{
				// Deactivated labels are skipped, so their distance keeps its last value while
				// they still take part in sorting.
				if(!pair.Value.labelObj.activeInHierarchy) continue;
				VocabLabelView target = pair.Value.view as VocabLabelView;
				pair.Value.distance = target.distance;
				// Hides a label past maxDistance or when occluded by disabling its widgets, so the
				// object stays active and keeps its entry.
				if(target.distance > maxDistance || target.occluded)
				{
					foreach(UIWidget widget in pair.Value.widgets)
					{
						widget.enabled = false;
					}
				}
				else
				{
					foreach(UIWidget widget in pair.Value.widgets)
					{
						widget.enabled = true;
					}
				}
			}
			SortLabels();
			if(orderDirty)
			{
				// Depth starts at 0 and counts down across all widgets in sorted order: for A at
				// distance 2 with two widgets and B at distance 4 with one, A's widgets get 0 and
				// -1 and B's gets -2, so nearer labels draw on top.
				int depth = 0;
				foreach(LabelParts labelPart in sortedLabels)
				{
					foreach(UIWidget widget in labelPart.widgets)
					{
						widget.depth = depth--;
					}
				}
				orderDirty = false;
			}
		}

		/// <summary>
		/// Insertion sort by ascending distance, done in place every frame; distances move little
		/// per frame, so most inner loops stop at the first comparison. Example [3,1,2]: 3 and 1
		/// swap giving [1,3,2], then 3 and 2 swap giving [1,2,3], and 1 versus 2 breaks.
		/// </summary>
		private void SortLabels()
		{
			for(int outerIndex=1; outerIndex<sortedLabels.Count; outerIndex++)
			{
				for(int innerIndex=outerIndex; innerIndex>0; innerIndex--)
				{
					if(sortedLabels[innerIndex-1].distance > sortedLabels[innerIndex].distance)
					{
						LabelParts temp = sortedLabels[innerIndex-1];
						sortedLabels[innerIndex-1] = sortedLabels[innerIndex];
						sortedLabels[innerIndex] = temp;
						orderDirty = true;
					}
					else
					{
						break;
					}
				}
			}
		}

		public void Clear()
		{
			foreach(KeyValuePair<GameObject, LabelParts> pair in labels)
			{
				DestroyLabel(pair.Value.labelObj);
			}
			// Both collections are emptied right after the destroy calls, so Update no longer
			// touches these labels.
			labels.Clear();
			sortedLabels.Clear();
		}

		/// <summary>
		/// Labels whose targets are absent from the set are deactivated but keep their entries, so
		/// showing them again reuses the existing label; every target in the set is then shown and
		/// its text refreshed.
		/// </summary>
		public void SetLabels(HashSet<GameObject> targets)
		{
			List<GameObject> toRemove = new List<GameObject>();
			foreach(KeyValuePair<GameObject, LabelParts> pair in labels)
			{
				if(!targets.Contains(pair.Key))
				{
					toRemove.Add(pair.Key);
				}
			}
			foreach(GameObject target in toRemove)
			{
				TurnLabelOff(target);
			}
			foreach(GameObject target in targets)
			{
				TurnLabelOn(target);
			}
		}

		public void TurnLabelOn(GameObject target)
		{
			// First request: instantiate under this view with a reset local transform, record
			// widgets in descending depth and register the label in both collections.
			if(!labels.ContainsKey(target))
			{
				GameObject newLabel = GameObject.Instantiate(labelPrefabContainer.LabelPrefab);
				newLabel.transform.parent = this.transform;
				newLabel.transform.localPosition = Vector3.zero;
				newLabel.transform.localRotation = Quaternion.identity;
				newLabel.transform.localScale = Vector3.one;
				LabelParts labelParts = new LabelParts()
				{
					labelObj = newLabel,
					view = target.GetComponentInChildren<VocabLabelView>()
				};
				UIWidget[] widgets = newLabel.GetComponentsInChildren<UIWidget>();
				// Widgets are ordered from highest to lowest original depth so the depth rewrite
				// in Update keeps their relative stacking inside the label.
				SortWidgetsOnDepth(widgets);
				labelParts.widgets = widgets;
				labels.Add(target, labelParts);
				sortedLabels.Add(labelParts);
				orderDirty = true;
				// SetupLabel must run before SetText because it fills parts.labels, which SetText
				// iterates.
				SetupLabel(labelParts, target, newLabel);
				SetText(labelParts);
			}
			else
			{
				// Existing entry: only reactivated, with its text reloaded from the model.
				LabelParts label = labels[target];
				label.labelObj.SetActive(true);
				SetText(label);
			}
		}

		private void  SetText(LabelParts parts)
		{
			// A null label from the model becomes an empty string before going through HandleText
			// together with the configured Arabic line-width multiplier.
			string text = model.GetLabel(parts.view.id) ?? string.Empty;
			foreach(var label in parts.labels)
			{
				label.text = VIEW.RENRODEX.Common.LanguageService.Instance.HandleText(text, label, -1, VIEW.RENRODEX.Common.Model.Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
			}

			foreach(var widget in parts.widgets)
			{
				widget.UpdateAnchors();
			}
		}

		/// <summary>
		/// Insertion sort into descending depth order, e.g. [1,4,2] becomes [4,1,2] and then
		/// [4,2,1].
		/// </summary>
		private void SortWidgetsOnDepth(UIWidget[] widgets)
		{
			for(int outerIndex=1; outerIndex<widgets.Length; outerIndex++)
			{
				for (int innerIndex=outerIndex; innerIndex>0; innerIndex--) 
				{
					if(widgets[innerIndex-1].depth < widgets[innerIndex].depth)
					{
						UIWidget temp = widgets[innerIndex-1];
						widgets[innerIndex-1] = widgets[innerIndex];
						widgets[innerIndex] = temp;
					}
					else
					{
						break;
					}
				}
			}
		}

		public void TurnLabelOff(GameObject target)
		{
			if(labels.ContainsKey(target))
			{
				LabelParts label = labels[target];
				label.labelObj.SetActive(false);
			}
		}

		private void SetupLabel(LabelParts parts, GameObject target, GameObject label)
		{
			// Only the first UIWidget found is anchored to the target and set to hide when off
			// screen.
			UIWidget widget = label.GetComponentInChildren<UIWidget>();
			
			UILabel[] uiLabels = label.GetComponentsInChildren<UILabel>();
			parts.labels = uiLabels;

			if(widget != null) 
			{
				widget.SetAnchor(target);
				widget.hideIfOffScreen = true;
			}
		}

		private void DestroyLabel(GameObject target)
		{
			Destroy(target);
		}

		/// <summary>
		/// Per-label bundle shared by both collections; distance is written by Update and read by
		/// SortLabels.
		/// </summary>
		private class LabelParts
		{
			public GameObject labelObj;
			public VocabLabelView view;
			public UIWidget[] widgets;
			public UILabel[] labels;
			public float distance;
		}


	}
}
