using System;

namespace strange.extensions.context.api
{
	/// <summary>
	/// As [Flags], values combine bitwise, so 1 | 2 gives 3.
	/// </summary>
	[Flags]
	public enum ContextStartupFlags
	{
		AUTOMATIC = 0,       // Context's Launch is called as soon as it is ready
		MANUAL_MAPPING = 1,  // Context mapping will begin as soon as context is ready; context will NOT automatically Launch
		MANUAL_LAUNCH = 2    // Context mapping must be explicity invoked, as must Launch.
	}
}
