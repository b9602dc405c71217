/*
 * Closes the BaseMenuView on its own object once a purchase finishes. Either a PURCHASE_COMPLETE
 * event, or a restore state of COMPLETE while runtime.purchasing.useRestoreState is true, sets a
 * flag. Update checks that flag and closes the menu.
 */
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

public class ProcessingPurchasePopupView : MonoBehaviour {

	private bool doneProcessing = false;
	
	void Awake() {
		Dispatcher.Instance.AddListener("PURCHASE_COMPLETE", OnPurchaseComplete);
		Globals.Instance.AddListener<VIEW.RENRODEX.Jug.Common.InAppPurchase.RestoreState>("runtime.purchasing.restoreState", OnRestoreStateChanged, true);
	}

	void OnPurchaseComplete() {
		doneProcessing = true;
	}
	
	void OnRestoreStateChanged(VIEW.RENRODEX.Jug.Common.InAppPurchase.RestoreState state)	{
		if ((Globals.Instance.Get<bool>("runtime.purchasing.useRestoreState")) && (state == VIEW.RENRODEX.Jug.Common.InAppPurchase.RestoreState.COMPLETE)) {
			doneProcessing = true;
		}
	}
	
	void Update() {
		if (doneProcessing) {
			BaseMenuView menu_view = GetComponent<VIEW.RENRODEX.Common.BaseMenuView>();
			menu_view.Close();
		}
	}
}
