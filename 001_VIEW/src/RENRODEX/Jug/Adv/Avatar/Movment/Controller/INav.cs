/*
 * Exposes a component's NavCommon data and merges another NavCommon into it.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller
{
	public interface INav
	{
		NavCommon navInfo{ get; }
		void MergeNavCommon(NavCommon navCommon);
	}
}
