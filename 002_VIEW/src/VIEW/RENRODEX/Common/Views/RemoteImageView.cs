/*
 * Shows an image whose URL comes from the data provider, loaded through StaticTextureService.
 * Every new URL sends a request. Only a reply for the latest URL is displayed, and it replaces and
 * releases the previous texture; replies for older URLs are released at once. OnDestroy releases
 * the texture on display.
 */
namespace VIEW.RENRODEX.Common.Views {
	
	using UnityEngine;
	using VIEW.RENRODEX.Common.Model;

	public class RemoteImageView : MonoBehaviour, IDataListener {

		public string variable;

		private string url;
		private Texture current;

		// Use this for initialization
		void Start () {
			Util.InjectProvider(this);
			dataProvider.AddListener<string>(variable, Listener, true);
		}

		void Listener(string data) {
			url = data;
			StaticTextureService.Instance.Request(url, OnTextureReady);
		}

		void OnTextureReady(string _url, Texture texture) {
			if (_url == url) {
				ReleaseCurrent();
				current = texture;
				UITexture t = GetComponent<UITexture>();
				t.mainTexture = texture;
				t.MarkAsChanged();
			} else {
				StaticTextureService.Instance.Release(texture);
			}
		}

		void OnDestroy() {
			ReleaseCurrent();
		}

		private void ReleaseCurrent() {
			if (current != null) {
				StaticTextureService.Instance.Release(current);
				current = null;
			}
		}

		public UIDataProvider dataProvider
		{
			get; set;
		}
	}
}
