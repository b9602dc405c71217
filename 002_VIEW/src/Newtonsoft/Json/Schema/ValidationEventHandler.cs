namespace Newtonsoft.Json.Schema
{
	/// <summary>
	/// Represents the callback method that will handle JSON schema validation events and the <see cref="T:Newtonsoft.Json.Schema.ValidationEventArgs" />.
	/// </summary>
	public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}
