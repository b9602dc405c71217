/*
 * Rebuilds its children from the variations.options global, creating one prefab instance per
 * language. Each instance is bound to that language's entry under sheet.languages, and an attached
 * UIGrid then lays them out.
 */
namespace VIEW.RENRODEX.Jug.FTM
{
	using System.Collections.Generic;
	using UnityEngine;
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Common.Views;
	using VIEW.RENRODEX.Common.Model;

	public class LanguageSelectView : MonoBehaviour
	{
		public GameObject prefab;

		public LanguageSelectView ()
		{
		}

		void Start()
		{
			// Each change to the options list destroys and rebuilds all of the children.
			Globals.Instance.AddListener<List<SystemLanguage>>("variations.options", OnOptionsChanged, true);
		}

		private void OnOptionsChanged(List<SystemLanguage> options)
		{
			// clear all child objects
			foreach (Transform child in this.transform)
			{
				GameObject.Destroy (child.gameObject);
			}

			foreach(SystemLanguage a in options)
			{
				string langString = LanguageService.Instance.ConvertSysLanguageToName(a);
				// If ConvertSysLanguageToName returns x, the child is bound to the path
				// sheet.languages.x.
				string path = "sheet.languages." + langString;
				GameObject g = NGUITools.AddChild(this.gameObject, this.prefab);
				Util.SetDataProviderParent(g, path);
			}

			// tell the grid to reposition elements. They are probably all z=0 on top of each other.
			UIGrid g2 = this.GetComponent<UIGrid>();
			if (g2 != null)
			{
				g2.Reposition();
			}
		}
	}
}
