/*
 * Holds the goal and the script element currently engaged; the events class declares nothing.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv{
public class EngageModelEvents{
		
		public EngageModelEvents(){}
	}

	public class EngageModel : IEngageModel{

		public EngageModel(){}

		public GoalVO goal { get; set; }
		public ScriptElementVO activeScriptElement { get; set; }
	}
}
