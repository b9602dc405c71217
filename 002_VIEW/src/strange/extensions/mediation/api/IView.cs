using UnityEngine;
using strange.extensions.context.api;

namespace strange.extensions.mediation.api
{
	/// The marker/interface for a standard View.
	public interface IView
	{
		bool requiresContext
		{
			get;
			set;
		}

		bool registeredWithContext
		{
			get;
			set;
		}

		/// <summary>
		/// This has no setter, unlike the other two flags.
		/// </summary>
		bool autoRegisterWithContext
		{
			get;
		}
	}
}
