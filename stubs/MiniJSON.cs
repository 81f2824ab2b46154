// Stand-in for the MiniJSON class that MiniJsonExtensions calls: JSON to and from Hashtable and
// ArrayList, handing the parsing and writing on to System.Text.Json.
using System.Collections;
using System.Text.Json;

public static class MiniJSON
{
	/// <summary>The JSON text of a Hashtable, dictionary, list or value; null when it cannot be written.</summary>
	public static string jsonEncode(object json)
	{
		try { return JsonSerializer.Serialize(json); }
		catch (System.Exception) { return null; }
	}

	/// <summary>Objects as Hashtable, arrays as ArrayList, numbers as double; null for bad JSON.</summary>
	public static object jsonDecode(string json)
	{
		if (json == null) return null;
		try {
			using (JsonDocument doc = JsonDocument.Parse(json)) return convert(doc.RootElement);
		}
		catch (JsonException) { return null; }
	}

	private static object convert(JsonElement e)
	{
		switch (e.ValueKind) {
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = convert(p.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(convert(item));
				return list;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.Number: return e.GetDouble();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			default: return null;
		}
	}
}
