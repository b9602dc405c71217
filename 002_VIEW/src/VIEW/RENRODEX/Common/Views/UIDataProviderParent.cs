/*
 * Supplies data providers to the IDataListener components beneath it. Provider() returns a
 * composite provider over the map set by SetKeys, or else a UIDataProvider rooted at path.
 * Assigning a different Path clears the map; both Path and SetKeys re-inject every listener,
 * inactive ones included.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using VIEW.RENRODEX.Common.Model;
	
namespace VIEW.RENRODEX.Common.Views {
	public class UIDataProviderParent : MonoBehaviour {

		[SerializeField]
		private string path;

		private Dictionary<String, String> map;

		public string Path {
			get { return path; }
			set {
				if (path != value) {
					path = value;
					map = null;
					UpdateChildren();
				}
			}
		}

		private void UpdateChildren() {
			IDataListener[] children = GetComponentsInChildren<IDataListener>(true);
			foreach (IDataListener child in children) {
				Util.InjectProvider(child);
			}
		}

		public void SetKeys(Dictionary<String,String> keyMap) {
			this.map = keyMap;
			UpdateChildren();
		}

		public UIDataProvider Provider() {
			if (map != null) {
				return new UICompositeDataProvider(map);
			}
			return new UIDataProvider(path);
		}
	}
}
