/*
 * Parses text with System.Text.Json and copies the element tree recursively into dictionaries,
 * lists and primitives. Callers keep no JsonElement after the document is disposed.
 */
using System.Collections.Generic;
using System.Text.Json;

namespace Nix.Text.Json {
	/// <summary>
	/// JSON to plain objects: objects as Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;,
	/// numbers as long or double; null for bad input.
	/// </summary>
	public static class MagmaJson {
		public static object Deserialize(string json) {
			if (string.IsNullOrEmpty(json)) return null;
			try {
				using (JsonDocument doc = JsonDocument.Parse(json)) {
					return convert(doc.RootElement);
				}
			}
			catch (JsonException) {
				return null;
			}
		}

		private static object convert(JsonElement e) {
			switch (e.ValueKind) {
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = convert(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(convert(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					// Whole numbers in long range become long; anything else, such as 1.5 or 1e30,
					// becomes a double.
					if (e.TryGetInt64(out l)) return l;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
