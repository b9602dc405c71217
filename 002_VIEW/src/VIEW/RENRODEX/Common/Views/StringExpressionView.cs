/*
 * Keeps a UILabel showing an evaluated expression: Start subscribes to every data key the
 * expression uses, so any change re-evaluates the whole expression, and it also renders the label
 * once directly.
 */
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common.Views {
	public class StringExpressionView : MonoBehaviour, IDataListener {

		public string expression;

		// Use this for initialization
		void Start () {
			Util.InjectProvider(this);
			List<string> keys = Expressions.Instance.Keys(expression, dataProvider);
			foreach (string key in keys) {
				dataProvider.AddListener(key, Listener, false);
			}
			Listener();
		}

		void Listener() {
			UILabel label = GetComponent<UILabel> ();
			label.text = Expressions.Instance.Evaluate (expression, dataProvider);
		}

		public UIDataProvider dataProvider
		{
			get; set;
		}
	}
}
