namespace VIEW.RENRODEX.Tutorial
{
	public enum ParticleFill
	{
		/// <summary>
		/// FILL is first, so it is the default value.
		/// </summary>
		FILL,
		EDGE,
		/// <summary>
		/// The quest icons' name for the filled shape.
		/// </summary>
		INSIDE = FILL,
	}
}
