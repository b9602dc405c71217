/*
 * Newtonsoft.Json converter that stores a Unity Color as a six-digit hex RGB string and parses it
 * back. Alpha is dropped on write, and the three-argument Color constructor sets it to 1 on read.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
public class ColorConverter : JsonConverter
{
	public ColorConverter()
	{}
	public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
	{
		//Convert the Unity color into html notation hex code.
		Color c = (Color)value;
		// This truncates rather than rounds: a component of 0.5 gives 127.5, which becomes 127 and
		// is written as "7F".
		string r = ((int)(c.r * 255f)).ToString("X2");
		string g = ((int)(c.g * 255f)).ToString("X2");
		string b = ((int)(c.b * 255f)).ToString("X2");
		writer.WriteValue(r + g + b);
	}

	public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
	{
		// "7F00FF" parses to 0x7F00FF, and the shifts below pull out 127, 0 and 255. A leading '#'
		// makes Convert throw.
		int d = System.Convert.ToInt32(reader.Value.ToString(), 16);
		int r = (d >> 16) & 255;
		int g = (d >> 8) & 255;
		int b = d & 255;
		return new Color(r / 255f, g / 255f, b / 255f);
	}

	public override bool CanConvert(Type objectType)
	{
		return objectType == typeof(Color);
	}
}
}
