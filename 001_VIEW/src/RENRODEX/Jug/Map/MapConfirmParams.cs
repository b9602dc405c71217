/*
 * Carries an activity and whether it was previously played.
 */
using System;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapConfirmParams
	{
		public ActivityVO activity { get; set; }
		public Boolean previous_played { get; set; }	
	}
}
