namespace Newtonsoft.Json.Converters
{
	/// <summary>
	/// Specifies how DateTimes are converted to and from JSON.
	/// </summary>
	public enum JsonDateTimeSerializationMode
	{
		/// <summary>
		/// Converts the DateTime to and from JSON using the <see cref="M:System.TimeZone.ToLocalTime" />.
		/// </summary>
		Local = 0,
		/// <summary>
		/// Converts the DateTime to and from JSON using the <see cref="M:System.TimeZone.ToUniversalTime" />.
		/// </summary>
		Utc,
		/// <summary>
		/// Does not convert to or from a time zone.
		/// </summary>
		Unspecified,
		/// <summary>
		/// Gets the <see cref="P:System.DateTime.Kind" /> from the <see cref="T:System.Runtime.Serialization.StreamingContext" /> and behaves in the same way as <see cref="F:Newtonsoft.Json.DateTimeKind.Local" /> and <see cref="F:Newtonsoft.Json.DateTimeKind.Utc" />. If the kind is unspecified then it behaves as <see cref="F:Newtonsoft.Json.DateTimeKind.Local" />.
		/// </summary>
		RoundtripKind
	}
}
