using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	/// <summary>
	/// The objectives bar of the rhythm screen; its mediator only initialises it.
	/// </summary>
	public class ObjectivesBarView : View
	{
		public void init()
		{
		}
	}
}
