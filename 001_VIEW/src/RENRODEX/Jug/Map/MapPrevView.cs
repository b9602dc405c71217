/*
 * Raises PRESSED on its injected dispatcher when the NGUI button from MapPrevElements is clicked,
 * and shows or hides its children on request.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapPrevView : View
	{
		public static readonly string PRESSED = "PRESSED";

		[Inject]
		public IEventDispatcher 	dispatcher {get; set;}
		
		public MapPrevElements 		elements;
		
		public void init()
		{
			elements = GetComponent<MapPrevElements>();
			if (elements != null && elements.button != null)
			{
				EventDelegate.Add(elements.button.onClick, OnPressed);
			}
		}
		
		void OnPressed()
		{
			dispatcher.Dispatch(PRESSED);
		}
		
		/// <summary>
		/// Toggles each child instead of this object, so the view's own object stays active.
		/// </summary>
		public void SetVisible(bool visible)
		{
			foreach (Transform child in transform)
			{
				NGUITools.SetActive(child.gameObject, visible);
			}
		}
	}
}
