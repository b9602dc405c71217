using System;
using System.Collections;

namespace VIEW.RENRODEX.Common
{
	/// <summary>
	/// Shows popups one at a time in FIFO order. When a popup closes, it is removed and the next
	/// one is shown.
	/// </summary>
	public class PopupManagerService : IPopupManagerService
	{
		Queue popups;

		public PopupManagerService ()
		{

		}

		public void addPopup(BaseMenuView p) {

			if (popups == null) {
				popups = new Queue();	
			}
			p.AddCloseCallback(new EventDelegate.Callback(closePopup));
			popups.Enqueue(p.gameObject);
			Present ();
		}

		public void closePopup() {
			// This assumes the popup that closed is the one at the front of the queue. It dequeues
			// and destroys whatever object is at the front.
			UnityEngine.GameObject go = popups.Dequeue() as UnityEngine.GameObject;
			UnityEngine.Object.Destroy(go);

			Present ();
		}

		/// <summary>
		/// Shows the popup at the front of the queue
		/// if it is not visible yet
		/// </summary>
		private void Present(){

			if (popups.Count > 0) {
				UnityEngine.GameObject popup = popups.Peek() as UnityEngine.GameObject;

				if (!popup.activeInHierarchy) {
					NGUITools.SetActive(popup, true);
				}
			}

		}
	}
}
