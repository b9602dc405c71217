/*
 * Static helpers for views that read a query parameter from a string and find or attach data
 * providers. They find providers by walking up the transform hierarchy. InjectProvider uses
 * GetDataProvider to give a listener the nearest ancestor's provider. The SetDataProviderParent
 * overloads add a UIDataProviderParent if it is absent.
 */
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace VIEW.RENRODEX.Common.Views
{
	public class Util
	{
		static public string GetParameter(string name, string url)
		{
			// A '?' must come before the parameter, and group 2 is the value up to the next '&' or
			// the end. E.g. visible in "a?visible=on&b=1" gives "on"; with no match the result is
			// empty.
			Regex re = new Regex(@"(\?.*?&|\?)" + name + "=(.*?)(&|$)");
			Match m = re.Match(url);
			if (m.Success)
				return m.Groups[2].Value;
			return string.Empty;
		}
		
		static public string EvaluateExpression(string expression)
		{
			return expression;
		}
		
		static public void InjectProvider(IDataListener dataListener)
		{
			UIDataProvider source = GetDataProvider(dataListener as UnityEngine.Component);
			UIDataProvider target = dataListener.dataProvider;
			dataListener.dataProvider = source;
			// A provider the listener already had hands its contents to the found one and is then
			// emptied.
			if (target != null)
			{
				source.TransferFrom(target);
				target.RemoveAll();
			}
		}
		
		static public UIDataProvider GetDataProvider(UnityEngine.Component component)
		{
			UIDataProviderParent parent = null;
			UnityEngine.Transform trans = component.transform;
			// The component's own transform is checked first, then each ancestor, stopping at the
			// first UIDataProviderParent; with none found, a new UIDataProvider(null) is returned.
			do
			{
				parent = trans.GetComponent<UIDataProviderParent>();
				trans = trans.parent;
			} while (parent == null && trans != null);
			if (parent != null)
				return parent.Provider();
			return new UIDataProvider(null);
		}
		
		static public void SetDataProviderParent(UnityEngine.GameObject parent, string path)
		{
			UIDataProviderParent parentProvider = parent.GetComponent<UIDataProviderParent>();
			if (parentProvider == null)
				parentProvider = parent.AddComponent<UIDataProviderParent>();
			parentProvider.Path = path;
		}
		
		static public void SetDataProviderParent(UnityEngine.GameObject parent, Dictionary<string,string> keyMap)
		{
			UIDataProviderParent parentProvider = parent.GetComponent<UIDataProviderParent>();
			if (parentProvider == null)
				parentProvider = parent.AddComponent<UIDataProviderParent>();
			parentProvider.SetKeys(keyMap);
		}
		
		/// <summary>
		/// This is the same upward search for any component type T, and it returns null when no
		/// transform on the way has one.
		/// </summary>
		static public T GetDataProvider<T>(UnityEngine.Component component) where T : UnityEngine.Component
		{
			T provider = null;
			UnityEngine.Transform trans = component.transform;
			do
			{
				provider = trans.GetComponent<T>();
				trans = trans.parent;
			} while (provider == null && trans != null);
			return provider;
		}
	}
}
