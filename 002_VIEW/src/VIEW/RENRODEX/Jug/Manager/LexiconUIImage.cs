using UnityEngine;
using UnityEngine.UI;

namespace VIEW.RENRODEX.Jug.Manager {
	public class LexiconUIImage : MonoBehaviour {
		public UITexture LexiconImageTexture;
		// Use this for initialization
		void Start() {

		}

		// Update is called once per frame
		void Update() {

		}
		/// <summary>
		/// Does nothing with the URL; LexiconMenuView writes to the texture itself.
		/// </summary>
		public void SetImage(string imageURL) {

			if(LexiconImageTexture != null) {
			}
		}
	}
}
