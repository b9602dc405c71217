/*
 * Shows at most one status badge for a quest: every badge is hidden first, then the one matching
 * New, Updated or FinishedNotRewarded is shown. Any other state, or an unassigned badge, leaves
 * all of them hidden.
 */
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;
namespace VIEW.RENRODEX.Jug.Quest {
	public class QuestIcon : MonoBehaviour {
		public GameObject statusNew;
		public GameObject statusUpdated;
		public GameObject statusFinishedNotRewarded;

		public void SetObjectiveState (int state) {
			ClearStates();
			if (state == ObjectiveState.New && statusNew != null) {
				statusNew.gameObject.SetActive(true);
			}

			if (state == ObjectiveState.FinishedNotRewarded && statusFinishedNotRewarded != null) {
				statusFinishedNotRewarded.gameObject.SetActive(true);
			}
			
			if (state == ObjectiveState.Updated && statusUpdated != null) {
				statusUpdated.gameObject.SetActive(true);
			}
		}

		/// <summary>
		/// The null checks let an icon leave any of the three badges unassigned.
		/// </summary>
		private void ClearStates () {
			if (statusNew != null) {
				statusNew.gameObject.SetActive(false);
			}
			if (statusUpdated != null) {
				statusUpdated.gameObject.SetActive(false);
			}
			if (statusFinishedNotRewarded != null) {
				statusFinishedNotRewarded.gameObject.SetActive(false);
			}
		}
	}
}
