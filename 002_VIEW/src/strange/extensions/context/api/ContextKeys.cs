namespace strange.extensions.context.api
{
	//Required keys within the context.
	public enum ContextKeys
	{
		/// <summary>
		/// Members are ordered, so CONTEXT is 0 and CROSS_CONTEXT_DISPATCHER is 3.
		/// </summary>
		CONTEXT, //the CONTEXT (this one!)
		CONTEXT_VIEW, //the contextView (usually the MonoBehaviour that instantiates this one)
		CONTEXT_DISPATCHER, //the general dispatcher assigned to the context
		CROSS_CONTEXT_DISPATCHER //the dispatcher common across all contexts and sub-contexts
	}
}
