namespace Newtonsoft.Json
{
	/// <summary>
	/// Specifies how JSON properties are handled during serialization and deserialization.
	/// </summary>
	public enum Required
	{
		/// <summary>
		/// The property is not required. The default state.
		/// </summary>
		Default,
		/// <summary>
		/// The property must be defined in JSON but can be a null value.
		/// </summary>
		AllowNull,
		/// <summary>
		/// The property is must be defined in JSON and cannot be a null value.
		/// </summary>
		Always
	}
}
