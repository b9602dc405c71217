/*
 * Provides named barriers that dispatch a finish event once each of their trigger events has fired
 * the required number of times. Create counts the trigger events, checks the inputs and files the
 * barrier under its name and under each distinct event. One listener per event type on the context
 * dispatcher serves every barrier waiting on that type, through eventToBarrier. EventFired lowers
 * the counts and drops a barrier from an event's list once that count reaches zero. When a barrier
 * has no counts left, its finish event is dispatched and its name can be used again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common;


using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.command.extensions;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.dispatcher.api;

namespace VIEW.RENRODEX.Common {
	public class BarrierService : IBarrierService {
		public BarrierService() {
			nameToBarrier = new Dictionary<string, Barrier>();
			eventToBarrier = new Dictionary<string, List<Barrier>>();
		}

		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		/// <summary>
		/// Barrier is a struct and is copied into several lists, but remaining is a dictionary
		/// reference, so every copy shares and sees the same counts.
		/// </summary>
		private struct Barrier {
			public string name;
			public string finishEvent;
			public Dictionary<string, int> remaining;
		}

		private Dictionary<string, Barrier> nameToBarrier;
		private Dictionary<string, List<Barrier>> eventToBarrier;

		public void Create(string name, string finishEvent, string[] events) {
			Barrier b = new Barrier();
			b.name = name;
			b.finishEvent = finishEvent;
			b.remaining = new Dictionary<string, int>();
			// Repeated events raise the required count: {"A","A","B"} gives A:2 and B:1, so A must
			// fire twice. Null and empty entries are skipped.
			foreach(string evt in events) {
				if(!String.IsNullOrEmpty(evt)) {
					if(!b.remaining.ContainsKey(evt)) {
						b.remaining.Add(evt, 0);
					}
					b.remaining[evt] ++;
				}
			}

			// These checks run after counting, and any failure returns before the barrier is
			// registered anywhere.
			if(String.IsNullOrEmpty(b.name)) {
				Debug.LogError("Cannot use null or empty barrier name");
				return;
			}
			if(String.IsNullOrEmpty(b.finishEvent)) {
				Debug.LogError("Cannot use null or empty finishEvent. Event name: " +b.name );
				return;
			}
			if(b.remaining.Count == 0) {
				Debug.LogError("You must provide an array of non-null, non-emtpy trigger events for barrier: " + b.name);
				return;
			}
			if(nameToBarrier.ContainsKey(b.name)) {
				Debug.LogError("There is already a barrier called: " + b.name);
				return;
			}
			nameToBarrier.Add(b.name, b);

			// Iterating the keys of remaining registers the barrier once for each distinct event,
			// whatever its count.
			foreach(KeyValuePair<string, int> req in b.remaining) {
				RegisterForEvent(req.Key, b);
			}
		}

		private void RegisterForEvent(string evt, Barrier b) {

			// The dispatcher listener is added only when an event type is first seen; later
			// barriers for that type just join its list.
			if(!eventToBarrier.ContainsKey(evt)) {
				List<Barrier> list = new List<Barrier>();
				eventToBarrier.Add(evt, list);
				dispatcher.AddListener(evt, EventFired);
			}
			eventToBarrier[evt].Add(b);
		}
		private void EventFired(IEvent e) {
			string evt = e.type as string;
			if(!eventToBarrier.ContainsKey(evt)) {
				Debug.LogError("Registered for unkown event " + evt);
				dispatcher.RemoveListener(evt, EventFired);
				return;
			}

			List<Barrier> waitingBarriers = eventToBarrier[evt];
			// Barriers to drop are gathered first and removed after the loop, because removing
			// from waitingBarriers during the foreach would throw.
			List<Barrier> finished = new List<Barrier>();

			foreach(Barrier b in waitingBarriers) {
				if(!b.remaining.ContainsKey(evt)) {
					Debug.LogError ("Barrier " + b.name + " does not need event: " + evt + " but recieved it");
					finished.Add(b);
					continue;
				}
				// With A:2, the first A gives 1 and the barrier keeps waiting on A. The second A
				// gives 0, removes A from remaining and takes the barrier off A's list.
				b.remaining[evt] --;
				if(b.remaining[evt] == 0) {
					// This event is satified
					b.remaining.Remove(evt);
					finished.Add(b);
				}
			}

			foreach(Barrier b in finished) {
				// List.Remove compares the struct field by field, and the shared remaining
				// reference makes the copies match.
				waitingBarriers.Remove(b);
				// A barrier enters finished only when one of its events is satisfied, so this
				// check finds the moment its last event clears.
				if(b.remaining.Count == 0) {
					// This barrier is done
					nameToBarrier.Remove(b.name);
					dispatcher.Dispatch(b.finishEvent);
				}
			}
		}

	}
}
