/*
 * Registers its UIWidget in the Widgets registry under a name evaluated from an expression. It
 * registers again whenever a data key used by the expression changes and removes the entry on
 * destroy.
 */
using VIEW.RENRODEX.Common.Views;
using VIEW.RENRODEX.Tutorial;

namespace VIEW.RENRODEX.Common.Views
{
	public class WidgetToolView : UnityEngine.MonoBehaviour, IDataListener
	{
		public string expression;

		private UIWidget widget;
		private string prevName;
		
		public UIDataProvider dataProvider { get; set; }

		void Start()
		{
			Util.InjectProvider(this);
			widget = GetComponent<UIWidget>();
			
			System.Collections.Generic.List<string> keys = VIEW.RENRODEX.Common.Model.Expressions.Instance.Keys(expression, dataProvider);
			foreach (string key in keys)
				dataProvider.AddListener(key, Listener, false);

			Listener();
		}

		void Listener()
		{
			// The previous name is dropped first, so a changed result leaves no stale entry.
			if (!string.IsNullOrEmpty(prevName))
				Widgets.Instance.Remove(prevName);

			string wname = VIEW.RENRODEX.Common.Model.Expressions.Instance.Evaluate(expression, dataProvider);
			Widgets.Instance.Add(wname, widget);
			prevName = wname;
		}
		
		void OnDestroy()
		{
			if (!string.IsNullOrEmpty(prevName))
				Widgets.Instance.Remove(prevName);
		}
	}
}
