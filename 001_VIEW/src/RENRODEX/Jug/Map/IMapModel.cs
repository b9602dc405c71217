/*
 * Holds the map module's read-only adventure list, which is filled through SetAdventures, along
 * with a map name, an index and an event dispatcher. UpdateHighlight is also part of the contract.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
namespace VIEW.RENRODEX.Jug.Map{
	/// <summary>
	/// Map Model Interface
	/// </summary>

	public interface IMapModel{
		string moduleName { get;set;}
		List<string> adventures { get; }
		string map { get; set; }
		int index { get; set; }
		void SetAdventures (IEnumerable<string> collection);
		void UpdateHighlight();
		IEventDispatcher dispatcher { get; }
	}

}
