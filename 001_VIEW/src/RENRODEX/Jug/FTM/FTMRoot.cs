namespace VIEW.RENRODEX.Jug.FTM
{
	using VIEW.RENRODEX.Jug.Common;
	using strange.extensions.context.api;
	using strange.extensions.context.impl;
	
	/// <summary>
	/// First time menu root.
	/// </summary>
	public class FTMRoot : ContextView
	{
		public FTMRoot ()
		{
		}
		
		/// <summary>
		/// Awake this instance.
		/// </summary>
		private void Awake ()
		{
			// Created in Awake but launched in Start, so every Awake in the scene runs before the
			// bindings execute.
			context = new FTMContext (this,ContextStartupFlags.MANUAL_LAUNCH);
		}
		
		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start ()
		{
			context.Launch ();
		}
	}
}
