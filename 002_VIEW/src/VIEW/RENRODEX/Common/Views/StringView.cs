/*
 * Shows a localized or bound string in this object's UILabel. The key comes from variable or from
 * the name's text parameter. A value equal to the last one is skipped, and text with Arabic
 * characters may switch the label alignment before LanguageService.HandleText formats it.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common.Views {

	public class StringView : MonoBehaviour, IDataListener {

		public string variable;

		public bool ResetText;

		private string previousValue;

		public int maxCharactersInLine = -1;

		// Use this for initialization
		void Start () {
			Util.InjectProvider(this);
			if (String.IsNullOrEmpty(variable)) {
				variable = Util.GetParameter("text", gameObject.name);
			}
			string stringkey = variable;
			// A key without a dot is a string sheet name: "welcome" becomes
			// "sheet.strings.welcome.text", while "config.title" stays as it is.
			if (!variable.Contains(".")) {
				stringkey = "sheet.strings." + variable + ".text";
			}
			variable = stringkey;
			dataProvider.AddListener<String>(stringkey, Listener, true);
		}

		void Update() {
			
			// Setting ResetText re-reads the value from Globals on the next Update, but Listener
			// still ignores it if it equals the previous value.
			if (ResetText) {
				ResetText = false;
				String stringkey = Globals.Instance.Get<String>(variable);
				Listener(stringkey);
			}

		}

		void Listener(string data) {
			if (data == previousValue) {
				return;
			}
			previousValue = data;
			UILabel label = GetComponent<UILabel>();
			if (label == null) {
				return;
			}
			if (label.alignment != NGUIText.Alignment.Center && label.alignment != NGUIText.Alignment.Automatic) {    // explicit, non-centered alignment follows the native alignment for Arabic text
				label.alignment = LanguageService.Instance.HasArabicCharacters(data) ? (NGUIText.Alignment)Globals.Instance.Get<int>("prefs.nativeTextAlignment") : label.alignment;
			}
			label.text = LanguageService.Instance.HandleText(data, label, maxCharactersInLine, Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
		}

		public UIDataProvider dataProvider
		{
			get; set;
		}
	}
}
