/*
 * Converts between JSON text and plain .NET objects on top of System.Text.Json. Deserialize copies
 * a parsed JsonDocument into dictionaries, lists and primitives through ToObject, so nothing of
 * the document outlives the call. Serialize walks an object through Write into a Utf8JsonWriter
 * over a memory stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace GaldaRa.Utils.MiniJSON
{
	/// <summary>
	/// The game's JSON reader and writer. Deserialize gives Dictionary&lt;string, object&gt;,
	/// List&lt;object&gt;, long, double, string, bool or null, and null for text that is not JSON.
	/// Serialize writes those types back (other numbers, IDictionary and IList too).
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			// Malformed or empty text makes Parse throw a JsonException, which is turned into null
			// here.
			try
			{
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return ToObject(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					// A repeated key overwrites the earlier one, so the last value wins.
					foreach (JsonProperty property in element.EnumerateObject())
						dict[property.Name] = ToObject(property.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in element.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return element.GetString();
				case JsonValueKind.Number:
					// Whole numbers that fit in a long come back as long, others as double: 42
					// gives 42L, and 4.5 gives 4.5.
					long whole;
					if (element.TryGetInt64(out whole))
						return whole;
					return element.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static string Serialize(object obj)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				{
					Write(writer, obj);
				}
				// The inner using has already disposed, and so flushed, the writer; reading the
				// stream before that could miss buffered output.
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		static void Write(Utf8JsonWriter writer, object value)
		{
			// The order of tests matters. Bool and char are IConvertible, and fractional types
			// would be cut to whole numbers by ToInt64, so each is handled before the last
			// IConvertible test, which sends enums and integers through ToInt64.
			if (value == null)
				writer.WriteNullValue();
			else if (value is string)
				writer.WriteStringValue((string)value);
			else if (value is bool)
				writer.WriteBooleanValue((bool)value);
			else if (value is IDictionary)
			{
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					writer.WritePropertyName(entry.Key.ToString());
					Write(writer, entry.Value);
				}
				writer.WriteEndObject();
			}
			else if (value is IList)
			{
				writer.WriteStartArray();
				foreach (object item in (IList)value)
					Write(writer, item);
				writer.WriteEndArray();
			}
			else if (value is char)
				writer.WriteStringValue(value.ToString());
			else if (value is float || value is double || value is decimal)
				writer.WriteNumberValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
			else if (value is IConvertible)
				writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
			else
				writer.WriteStringValue(value.ToString());
		}
	}
}
