/*
 * Newtonsoft.Json converter that writes a bool as the integer 1 or 0 and reads several true-like
 * spellings back as true.
 */
using Newtonsoft.Json;
using System;

namespace VIEW.RENRODEX.Common
{
public class BoolConverter : JsonConverter
{
	public BoolConverter()
	{}
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		writer.WriteValue((bool)value ? 1 : 0);
	}

	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		string strvalue = reader.Value.ToString().ToLower();
		// The check ignores case because of ToLower, so "TRUE", "Yes" and 1 all read as true. Any
		// other text, such as "0", "no" or "f", reads as false.
		return (strvalue == "1" || strvalue=="t" || strvalue =="true" || strvalue == "y"|| strvalue == "yes");
	}

	public override bool CanConvert(Type objectType)
	{
		return objectType == typeof(bool);
	}
}
}
