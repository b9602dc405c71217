using UnityEngine;

namespace CielaSpike
{
	/// <summary>
	/// Possible task states
	/// </summary>
	public enum TaskState
	{
		/// <summary>
		/// Task is initialized only
		/// </summary>
		Init,

		/// <summary>
		/// Task is running in the background
		/// </summary>
		Running,

		/// <summary>
		///  Task has been completed successfuly
		/// </summary>
		Done,

		/// <summary>
		/// Task has been cancelled
		/// </summary>
		Cancelled,

		/// <summary>
		/// Task has been stopped by some reason
		/// </summary>
		Error
	};
}
