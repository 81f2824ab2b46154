/*
 * Looks a key up in the device language's file, then in the base file, loading and parsing each
 * file once into a cache keyed by resource name. GetLang maps the system language to a file
 * suffix, and any unlisted language gets en.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Strings by key from Resources/strings_LANG (key=value lines), falling back to the English
/// Resources/strings, then to the key itself.
/// </summary>
public static class TextManager {
	private static readonly Dictionary<string, Dictionary<string, string>> _files = new Dictionary<string, Dictionary<string, string>>();

	public static string GetText(string key) {
		string text;
		if (load("strings_" + GetLang()).TryGetValue(key, out text)) return text;
		if (load("strings").TryGetValue(key, out text)) return text;
		return key;
	}

	public static string GetLang() {
		switch (Application.systemLanguage) {
			case SystemLanguage.French: return "fr";
			case SystemLanguage.Japanese: return "ja";
			case SystemLanguage.Korean: return "ko";
			case SystemLanguage.Chinese: return "zh-rCN";
			case SystemLanguage.Lithuanian: return "lt";
			case SystemLanguage.Portuguese: return "pt-rBR";
			case SystemLanguage.Italian: return "it";
			case SystemLanguage.Czech: return "cs";
			case SystemLanguage.German: return "de";
			case SystemLanguage.Polish: return "pl";
			case SystemLanguage.Russian: return "ru";
			case SystemLanguage.SerboCroatian: return "sr";
			case SystemLanguage.Romanian: return "ro";
			case SystemLanguage.Turkish: return "tr";
			case SystemLanguage.Finnish: return "fi";
			case SystemLanguage.Indonesian: return "id";
			case SystemLanguage.Greek: return "el";
			case SystemLanguage.Spanish: return "es";
			case SystemLanguage.Norwegian: return "no";
			case SystemLanguage.Swedish: return "sv";
			case SystemLanguage.Thai: return "th";
			case SystemLanguage.Vietnamese: return "vi";
			case SystemLanguage.Danish: return "da";
			default: return "en";
		}
	}

	private static Dictionary<string, string> load(string file) {
		Dictionary<string, string> texts;
		if (_files.TryGetValue(file, out texts)) return texts;
		texts = new Dictionary<string, string>();
		TextAsset asset = Resources.Load(file, typeof(TextAsset)) as TextAsset;
		if (asset != null) {
			foreach (string line in asset.text.Split('\n')) {
				int eq = line.IndexOf('=');
				// Skips lines with no '=' or with '=' first, and lines starting with #. For a=b=c
				// the key is a and the value is b=c.
				if (eq <= 0 || line.StartsWith("#")) continue;
				// Keys are trimmed on both sides, but values lose only a trailing carriage return.
				// A literal \n becomes a line break, and a repeated key keeps its last value.
				texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
		// A missing file is cached as an empty dictionary, so it is not loaded again.
		_files[file] = texts;
		return texts;
	}
}
