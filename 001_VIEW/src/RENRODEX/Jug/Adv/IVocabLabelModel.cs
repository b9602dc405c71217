/*
 * Tracks label GameObjects registered through AddLabel and their on/off state, either one object
 * at a time or all at once. Also holds settable ShowLabels and ShowButton flags, looks up label
 * text by id, and exposes a read-only event dispatcher.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
	public interface IVocabLabelModel
	{
		IEventDispatcher dispatcher { get; }
		HashSet<GameObject> ActiveLabels { get; }
		bool AllLabelsVisible { get; }
		void AddLabel(GameObject labelObject);
		void TurnOnAll();
		void TurnOffAll();
		void TurnOn(GameObject labelObject);
		void SetOnlyOn(GameObject labelObject);
		void TurnOff(GameObject labelObject);
		bool Enabled(GameObject labelObject);
		bool ShowLabels { get; set; }
		bool ShowButton { get; set; }
		string GetLabel(string id);
		void RotateMode();
		bool Native{ get; }
	}
}
