using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
	public class FindBackgroundCameraPathCommand : EventCommand 
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[Inject]
		public IBackgroundSceneModel model { get; set; }

		/// <summary>
		/// Orders the Waypoint art marks by id into the model's camera path.
		/// </summary>
		public override void Execute () {
			
			//i want camera path to be the path waypoints
			// have to be in a specific order
			ArtCodeContract[] marks = ArtCodeContractLibrary.Instance.FindAll (CommonArtLabels.Waypoint);

			// Insertion sort by the ids' numbers. The inner loop runs to 0 even after the mark is
			// placed, so equal ids are reported more than once.
			for (int i = 1; i < marks.Length; i++) {
				for (int j = i-1; j >= 0; j--) {
					int comparison = int.Parse (marks [j].id).CompareTo (int.Parse (marks [j+1].id));
					if (comparison > 0) {
						//then swap em
						ArtCodeContract swap = marks [j];
						marks [j] = marks [j + 1];
						marks [j + 1] = swap;
					}else if (comparison == 0) {
						//ok, is a conflict existing.
						Debug.LogError ("Found 2 waypoints with the id: " + marks [j].id);
					}
				}
			}

			//set to model //not optimal but not sure how else to do this? have to remove components.
			Transform[] transformations = new Transform[marks.Length];
			for (int i = 0; i < transformations.Length; i++) 
				transformations[i] = marks [i].transform;

			model.path = transformations;

		}
	}
}
