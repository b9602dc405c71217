namespace VIEW.RENRODEX.Jug.FTM
{
	using strange.extensions.injector.api;
	using strange.extensions.context.api;
	using strange.extensions.dispatcher.eventdispatcher.api;

	/// <summary>
	/// First time menu model.
	/// </summary>
	public class FTMModel : IFTMModel
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VIEW.RENRODEX.Jug.FTM.FTMModel"/> class.
		/// </summary>
		public FTMModel()
		{
			// Used as the module key in the module manager and in quit analytics and logs.
			moduleName = "FirstTimeMenu";
		}
		
		/// <summary>
		/// Gets or sets the dispatcher.
		/// </summary>
		/// <value>The dispatcher.</value>
		[Inject (ContextKeys.CONTEXT_DISPATCHER)] public IEventDispatcher dispatcher  { get; set; }
		
		/// <summary>
		/// The name of this module.
		/// </summary>
		public string moduleName { get; set; }

		/// <summary>
		/// Gets or sets the native language ID.
		/// </summary>
		/// <value>The native language ID.</value>
		public string nativeLanguageId { get; set; }

		/// <summary>
		/// Gets or sets the course ID.
		/// </summary>
		/// <value>The course ID.</value>
		public string courseId { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="VIEW.RENRODEX.Jug.FTM.FTMModel"/> has already loaded spreadsheet.
		/// </summary>
		/// <value><c>true</c> if already loaded spreadsheet; otherwise, <c>false</c>.</value>
		public bool alreadyLoadedSpreadsheet { get; set; }
	}
}
