/*
 * Start stores a name value under 10000 generated provider paths in Globals. Each frame, Update
 * then assigns the child UIDataProviderParent's Path 2457 times, cycling through those paths and
 * wrapping back to the first.
 */
using UnityEngine;
using System.Collections.Generic;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common.Views {
	public class UIDataProviderTest : MonoBehaviour {
		private int current = 0;
		const string TEST_ROOT = "test.blah.blah";
		private List<string> providers = new List<string>();

		// Use this for initialization
		void Start () {
			for (int i = 0; i < 10000; i++) {
				string p = TEST_ROOT + ".provider" + i;
				providers.Add(p);
				string t = p + ".name";
				Globals.Instance.Set(t, "data" + i);
			}
		}

		void Update() {
			UIDataProviderParent parent = GetComponentInChildren<UIDataProviderParent>();
			for (int i = 0; i < 2457; i++) {
				parent.Path = providers[current++];
				if (current >= providers.Count) {
					current = 0;
				}
			}
		}
	}
}
