using System;

namespace Newtonsoft.Json
{
	/// <summary>
	/// Specifies reference handling options for the <see cref="T:Newtonsoft.Json.JsonSerializer" />.
	/// Note that references cannot be preserved when a value is set via a non-default constructor such as types that implement <see cref="T:System.Runtime.Serialization.ISerializable" />.
	/// </summary>
	[Flags]
	public enum PreserveReferencesHandling
	{
		/// <summary>
		/// Do not preserve references when serializing types.
		/// </summary>
		None,
		/// <summary>
		/// Preserve references when serializing into a JSON object structure.
		/// </summary>
		Objects,
		/// <summary>
		/// Preserve references when serializing into a JSON array structure.
		/// </summary>
		Arrays,
		/// <summary>
		/// Preserve references when serializing.
		/// </summary>
		All = 3
	}
}
