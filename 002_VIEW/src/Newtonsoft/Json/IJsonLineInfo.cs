namespace Newtonsoft.Json
{
	/// <summary>
	/// Provides an interface to enable a class to return line and position information.
	/// </summary>
	public interface IJsonLineInfo
	{
		/// <summary>
		/// Gets the current line number.
		/// </summary>
		/// <value>
		/// The current line number or 0 if no line information is available (for example, HasLineInfo returns false).
		/// </value>
		int LineNumber
		{
			// Both getters return 0 when no line information exists, so call HasLineInfo before
			// treating 0 as a real line or position.
			get;
		}

		/// <summary>
		/// Gets the current line position.
		/// </summary>
		/// <value>
		/// The current line position or 0 if no line information is available (for example, HasLineInfo returns false).
		/// </value>
		int LinePosition
		{
			get;
		}

		/// <summary>
		/// Indicates if the current object has line information.
		/// </summary>
		/// <returns>
		/// True if <see cref="P:Newtonsoft.Json.IJsonLineInfo.LineNumber"/> and <see cref="P:Newtonsoft.Json.IJsonLineInfo.LinePosition"/> are not zero; otherwise false.
		/// </returns>
		bool HasLineInfo();
	}
}
