/*
 * Creates popups from registered prefabs under a UI root and hands them to the popup manager.
 * PostConstruct picks the anchor once, and RegisterResource and RegisterPrefab fill the
 * name-to-prefab map. createAndAddPopup then instantiates an inactive copy, configures its
 * BaseMenuView and queues it.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
	public class PopupFactoryService: IPopupFactoryService
	{
		Dictionary<string,GameObject> popups = new Dictionary<string,GameObject> ();
		Transform anchor;

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView {get; set;}

		[Inject]
		public IPopupManagerService popupManagerService { get; set; }

		[Inject(AnalyticsServiceType.ALL)]
		public IAnalyticsService analytics { get; set; }

		[PostConstruct]
		public void PostConstruct()
		{
			// Prefers a UIRoot under this context's view and falls back to the first entry in
			// UIRoot.list. The anchor must be set before any popup is created.
			UIRoot root = contextView.GetComponentInChildren<UIRoot>();
			if (root == null) {
				Debug.LogWarning ("Could not find UI root within module, defaulting to the default.");
				if (UIRoot.list.Count > 0) {
					root = UIRoot.list [0];
				} else {
					Debug.LogError ("No UIRoots exits for the popup factory");
				}
			}
			anchor = root.transform;
		}

		public void RegisterResource(string popupName)
		{
			if (string.IsNullOrEmpty (popupName)) {
				Debug.LogError ("Can't load null/empty named popup resource");
				return;
			}

			GameObject prefab = Resources.Load (popupName) as GameObject;
			// A name that is already registered keeps its first prefab and the new load is ignored
			// without an error, whereas RegisterPrefab logs duplicates.
			if (!popups.ContainsKey (popupName)) {
				if (prefab != null) {
					popups.Add(popupName, prefab);
				} else {
					Debug.LogError("Popup: " + popupName + " NOT FOUND in Resources");
				}
			}
		}

		public void RegisterPrefab(string name, GameObject prefab)
		{
			if (string.IsNullOrEmpty (name)) {
				Debug.LogError ("Name cannot be null");
				return;
			}

			if (prefab == null) {
				Debug.LogError ("trying to add null popup prefab");
				return;
			}

			if (popups.ContainsKey (name)) {
				Debug.LogError ("Popups already contain key for: " + name);
				return;
			}

			popups.Add(name, prefab);
		}

		public GameObject createAndAddPopup(string popupName, object parameters, bool reportScreen = true) {
			if (popups != null) {
				GameObject prefab = null;
				try { 
					// An unregistered name throws KeyNotFoundException here, which is logged and
					// leads to the null return at the end.
					prefab = popups[popupName];
				} catch {
					Debug.LogError("Popup: " + popupName + " NOT REGISTERED");
				}
				if (prefab != null) {
					GameObject go = NGUITools.AddChild(anchor.gameObject, prefab);
					// The copy starts hidden and stays that way until the popup manager activates
					// it.
					NGUITools.SetActive (go, false);
					BaseMenuView menu = go.GetComponent<BaseMenuView>();
					if (menu != null) {
						menu.SetParams(parameters);
						menu.ShowOnInit = true;
						menu.CloseOnExit = true;

						if (reportScreen) {
							// PopupFactory doesn't add screen names to a list so it hard to properly report it
							analytics.LogScreen("popup_" + popupName, null);
						}
							
						popupManagerService.addPopup(menu);
					} else {
						Debug.LogError("Popup " + go.name + " does not have BaseMenuView.");
					}
					// A copy without a BaseMenuView is still returned, but it stays inactive and
					// is never queued.
					return go;
				}
			}
			return null;
		}
	}
}
