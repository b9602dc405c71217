/*
 * Builds and refreshes HUD entries for resources. SetResources empties both grids and then creates
 * one prefab instance per non-hidden resource: progression-type resources go under progressiveGrid
 * and all others under normalGrid. Each instance is recorded in a map keyed by resource, so
 * UpdateResources can refresh every instance tied to a resource without rebuilding. A progression
 * entry is also recorded under the target resource of its first matching progression, so updating
 * that target refreshes the entry as well. Progression entries show a bar between the current and
 * next thresholds; normal entries show the count as text.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Manager {
	public class ResourcesView : BaseMenuView {

		public GameObject hudResourceProgressionPrefab;
		public GameObject hudResourceNormalPrefab;
		public UIGrid progressiveGrid;
		public UIGrid normalGrid;

		/// <summary>
		/// One resource can map to several instances, for example its own entry plus progression
		/// entries linked to it as a target; emptied in Clear at the start of each SetResources.
		/// </summary>
		private Dictionary<ResourceVO, List<GameObject>> resourceUIInstanceMap = new Dictionary<ResourceVO, List<GameObject>>();

		/// <summary>
		/// Missing references are only logged; init still continues into the base class.
		/// </summary>
		public override void init() {
			if( hudResourceProgressionPrefab == null ) {
				Debug.LogError("Please provide hudResourceProgressionPrefab to " + GetType());
			}
			if( hudResourceNormalPrefab == null ) {
				Debug.LogError("Please provide hudResourceNormalPrefab to " + GetType());
			}
			if( progressiveGrid == null ) {
				Debug.LogError("Please provide progressiveGrid to " + GetType());
			}
			if( normalGrid == null ) {
				Debug.LogError("Please provide normalGrid to " + GetType());
			}
			base.init();
		}

		public void UpdateResources( ResourceVO vo, List<ProgressionVO> progressions ) {
			// Resources that got no instance in the last SetResources, such as hidden ones, are
			// ignored.
			if( !resourceUIInstanceMap.ContainsKey( vo ) ) {
				return;
			}
			var gos = resourceUIInstanceMap[vo];
			foreach( var go in gos ) {
				UpdateResource( go, vo, progressions );
			}
		}

		public void UpdateResource( GameObject go, ResourceVO vo, List<ProgressionVO> progressions ) {
			// Chooses by the resource passed in, so a progression entry reached through its target
			// resource is refreshed according to the target's own display type.
			if( vo.displayType == ResourceVO.PROGRESSION ) {
				SetProgressionGraph( vo, go, progressions );
			} else {
				SetResourceCount( vo, go );
			}
		}

		public void SetResources( List<ResourceVO> resources, List<ProgressionVO> progressions ) {
			Clear();

			// Hidden resources get no instance and no map entry.
			foreach( var vo in resources.Where( x => x.displayType != ResourceVO.HIDDEN ) ) {
				GameObject go;
				if( vo.displayType == ResourceVO.PROGRESSION ) {
					go = NGUITools.AddChild( progressiveGrid.gameObject, hudResourceProgressionPrefab );
					go.name = vo.name;
					SetProgressionGraph( vo, go, progressions );
					// Only the first progression in list order whose source is this resource
					// decides the linked target, regardless of threshold.
					var targetVO = progressions.Where( x => x.sourceResource.id == vo.id ).FirstOrDefault();
					if( targetVO != null ) {
						AddGameObjectToMap( targetVO.targetResource, go );
					}
				} else {
					go = NGUITools.AddChild( normalGrid.gameObject, hudResourceNormalPrefab );
					go.name = vo.name;
					SetResourceCount( vo, go );
				}
				// Includes inactive children; only the first texture found receives the icon.
				var textures = go.GetComponentsInChildren<UITexture>( true );
				if( textures.Length > 0 ) {
					DownloadImage( vo.iconURL, textures[0] );
				}
				AddGameObjectToMap( vo, go );
			}

			// Called once after all children are added so each grid lays out the new set.
			progressiveGrid.Reposition();
			normalGrid.Reposition();
		}

		private void AddGameObjectToMap( ResourceVO vo, GameObject go ) {
			if( !resourceUIInstanceMap.ContainsKey( vo ) ) {
				resourceUIInstanceMap.Add( vo, new List<GameObject>() );
			}

			var list = resourceUIInstanceMap[vo];
			list.Add( go );
		}

		private void SetResourceCount( ResourceVO vo, GameObject go ) {
			var labels = go.GetComponentsInChildren<UILabel>( true );
			UILabel label = null;
			if( labels.Length > 0 ) {
				label = labels[0];
			}

			if( label != null ) {
				label.text = string.Format( "{0}" , vo.currentCount );
			} else {
				Debug.LogWarning( "Resource prefab missing label for count on obj: " + go.name);
			}
		}

		private void SetProgressionGraph( ResourceVO vo, GameObject go, List<ProgressionVO> progressions ) {
			// Example: thresholds 25, 0, 10 sourced from this resource are ordered to 0, 10, 25;
			// with currentCount 12 the candidates are 0 and 10, and Reverse().FirstOrDefault()
			// picks 10, so pi is 1.
			var currentProgressions = progressions.Where( x => x.sourceResource.id == vo.id ).OrderBy( y => y.sourceThreshold ).ToList();

			// If the count is below the lowest threshold, or no progression has this resource as
			// its source, this is null, IndexOf returns -1 and the else branch logs an error
			// without touching the UI.
			var currentProgression = currentProgressions.Where( x => x.sourceThreshold <= vo.currentCount ).Reverse().FirstOrDefault();
			var pi = currentProgressions.IndexOf( currentProgression );

			if( pi != -1 ) {
				ProgressionVO nextProgression = null;
				// At the highest reached threshold there is no next progression, so the bar is
				// shown full.
				if( pi < currentProgressions.Count - 1 ) {
					nextProgression = currentProgressions[pi + 1];
				}
				UpdateProgressionUI( vo, currentProgression, nextProgression, go );
			} else {
				Debug.LogError("Could not find current progression in progressions");
			}
		}

		private void UpdateProgressionUI( ResourceVO vo, ProgressionVO currentProgression, ProgressionVO nextProgression, GameObject obj ) {
			// Defaults describe the top level: progress stays 1 when there is no next threshold.
			// Example: start 10, end 25, current 12 gives part 2, range 15 and progress about
			// 0.133.
			var progress = 1f;
			int range = 1, part = 1; // when max
			var current = vo.currentCount;

			if( nextProgression != null ) {
				var start = currentProgression.sourceThreshold;
				var end = nextProgression.sourceThreshold;
				range = end - start;
				part = current - start;

				progress = (float)part / (float)range;
			}

			var progressBar = obj.GetComponentInChildren<UIProgressBar>();
			if( progressBar != null ) {
				progressBar.value = progress;
			} else {
				Debug.LogWarning( "Progress prefab should contain a UIProgressBar, but doesn't obj: " + obj.name );
			}

			var labels = obj.GetComponentsInChildren<UILabel>( true );
			UILabel label = null;
			if( labels.Length > 0 ) {
				label = labels[0];
			}

			if( label != null ) {
				// Shows the target resource count of the current progression, not the count of the
				// source resource.
				label.text = string.Format( "{0}" , currentProgression.targetResource.currentCount );
			} else {
				Debug.LogWarning("Progress prefab should contain a UILabel, but doesn't obj: " + obj.name);
			}
		}

		private void Clear() {
			resourceUIInstanceMap.Clear();
			// Map is emptied before the instances are destroyed, so no later update reaches them.
			DeleteChildren( normalGrid.transform );
			DeleteChildren( progressiveGrid.transform );
		}

		private void DeleteChildren( Transform p ) {
			var toDelete = new List<GameObject>();
			// Children are collected first because detaching while enumerating the transform would
			// change the collection being walked.
			foreach( Transform child in p ) {
				toDelete.Add( child.gameObject );
			}
			// Destroy is deferred to the end of the frame, so detaching first removes the old
			// entries from the grids before the Reposition calls in SetResources.
			p.DetachChildren();
			toDelete.ForEach(child => GameObject.Destroy(child));
		}

	}
}
