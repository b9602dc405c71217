/*
 * After the data provider is injected, listens to variable and puts each received Texture on this
 * object's UITexture, marking it changed.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common.Views {
	public class LocalImageView : MonoBehaviour, IDataListener {

		public string variable;

		// Use this for initialization
		void Start () {
			Util.InjectProvider(this);
			dataProvider.AddListener<Texture>(variable, Listener, true);
		}

		void Listener(Texture texture) {
			UITexture t = GetComponent<UITexture>();
			t.mainTexture = texture;
			t.MarkAsChanged();
		}

		public UIDataProvider dataProvider
		{
			get; set;
		}
	}
}
