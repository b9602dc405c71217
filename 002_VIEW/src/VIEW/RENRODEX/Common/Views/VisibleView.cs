/*
 * Shows or hides its GameObject from a bool in the nearest data provider, XORed with inverse. The
 * value is read once at Start or on every change.
 */
using VIEW.RENRODEX.Common.Views;

namespace VIEW.RENRODEX.Common.Views
{
	public class VisibleView : UnityEngine.MonoBehaviour, IDataListener
	{
		public string variable = null;
		public bool inverse = false;
		public ChangeValueEvent changeValueWhen;
		
		public UIDataProvider dataProvider { get; set; }

		void Start()
		{
			Util.InjectProvider(this);
			// With no variable set, the name is taken from a ?visible= parameter inside the
			// GameObject's name.
			if (string.IsNullOrEmpty(variable))
				variable = Util.GetParameter("visible", gameObject.name);

			if (changeValueWhen == ChangeValueEvent.ON_START)
			{
				Listener(dataProvider.Get<bool>(variable));
			}
			else if (changeValueWhen == ChangeValueEvent.ON_CHANGE)
			{
				dataProvider.AddListener<bool>(variable, Listener, true);
			}
			else
				throw new System.NotImplementedException("Unsupported change event " + changeValueWhen);
		}
		
		void Listener(bool data)
		{
			NGUITools.SetActive(gameObject, data^inverse);
		}
	}
}
