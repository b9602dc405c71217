/*
 * Pairs a resource with a count, as a plain holder with no logic.
 */
using VIEW.RENRODEX.Jug.Common;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Manager {
	public class InventoryDooberData {

		public ResourceVO resource;
		public int count;

	}

}
