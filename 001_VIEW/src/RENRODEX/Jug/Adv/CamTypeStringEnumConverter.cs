/*
 * Reads a camera-type enum from JSON, returning CamType.DEFAULT for an empty string and otherwise
 * using the standard string-to-enum conversion.
 */
using System;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace VIEW.RENRODEX.Jug.Adv{
public class CamTypeStringEnumConverter : StringEnumConverter 
{
	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) 
	{
		if(string.IsNullOrEmpty(reader.Value.ToString()))
			return CamType.DEFAULT;
		else
			return base.ReadJson(reader, objectType, existingValue, serializer);
	}
}
}
