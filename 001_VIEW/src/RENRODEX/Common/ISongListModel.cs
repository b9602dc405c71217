namespace VIEW.RENRODEX.Common
{
	/// <summary>
	/// The list of songs, injected into the rhythm objectives bar; none of its members is used.
	/// </summary>
	public interface ISongListModel
	{
	}
}
