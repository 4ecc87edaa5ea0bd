/*
 * Parses a whole stream of JSON text and turns its root into plain .NET values, wrapping objects
 * and arrays in a DynamicObject whose string indexer reaches their properties. Nested containers
 * are wrapped only when the indexer reaches them, by calling ToValue again on the property found.
 */
using System.Collections.Generic;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace MyLib.Json
{
	/// <summary>
	/// A JSON object or array read through System.Text.Json; its values are reached through the
	/// string indexer of dynamic.
	/// </summary>
	public class DynamicJson : DynamicObject
	{
		readonly JsonElement element;

		DynamicJson(JsonElement element)
		{
			this.element = element;
		}

		/// <summary>
		/// Malformed JSON throws JsonException.
		/// </summary>
		public static object Parse(Stream stream, Encoding encoding)
		{
			// Passing false turns off byte-order-mark detection, so the caller's encoding decides.
			// The final true leaves the stream open when the reader is disposed.
			using (var reader = new StreamReader(stream, encoding, false, 1024, true))
			{
				return ToValue(JsonSerializer.Deserialize<JsonElement>(reader.ReadToEnd()));
			}
		}

		static object ToValue(JsonElement value)
		{
			switch (value.ValueKind)
			{
				case JsonValueKind.String:
					return value.GetString();
				case JsonValueKind.Number:
					// Every number, integral or not, comes back as a boxed double, so 3 reads as
					// 3.0.
					return value.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				case JsonValueKind.Null:
					return null;
				default:
					return new DynamicJson(value);
			}
		}

		public override IEnumerable<string> GetDynamicMemberNames()
		{
			return this.element.EnumerateObject().Select(property => property.Name);
		}

		public override bool TryGetIndex(GetIndexBinder binder, object[] indexes, out object result)
		{
			JsonElement value;
			bool found = this.element.TryGetProperty((string)indexes[0], out value);
			// A missing key sets result to null and returns false, which hands the lookup back to
			// the runtime binder.
			result = found ? ToValue(value) : null;
			return found;
		}
	}
}
