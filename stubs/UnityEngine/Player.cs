// Stand-in for the game engine's player services: Application, Screen, Time, Input, SystemInfo,
// PlayerPrefs (a file in persistentDataPath), Resources (the game's Resources folder), Debug, the
// attributes the scripts carry and UnityException.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { Android, IPhonePlayer, WindowsEditor }

	public enum SystemLanguage
	{
		Chinese, Czech, Danish, English, Finnish, French, German, Greek, Indonesian, Italian, Japanese,
		Korean, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Spanish,
		Swedish, Thai, Turkish, Vietnamese, Unknown
	}

	public enum KeyCode { None, Escape }

	public static class Application
	{
		/// <summary>
		/// Always Android here, whatever the machine, while Unity reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>A setting: the host or a test chooses the device language.</summary>
		public static SystemLanguage systemLanguage = SystemLanguage.English;

		private static string _dataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH")
			?? Path.Combine(Path.GetTempPath(), "icecream-data");

		/// <summary>A setting: where saves and caches go (tests use a temporary folder).</summary>
		public static string persistentDataPath {
			get { Directory.CreateDirectory(_dataPath); return _dataPath; }
			// Unity's persistentDataPath is read-only; setting it here also drops PlayerPrefs'
			// cached values, so unsaved ones are lost and the new folder's file is read next.
			set { _dataPath = value; PlayerPrefs.reload(); }
		}

		public static readonly List<string> openedUrls = new List<string>();
		public static bool quitRequested;

		public static void OpenURL(string url)
		{
			openedUrls.Add(url);
			UnityHost.Host.Record("OpenURL " + url);
		}

		public static void Quit()
		{
			quitRequested = true;
			UnityHost.Host.Record("Quit");
		}

		/// <summary>Swaps scenes at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			int index = UnityHost.Host.SceneIndex(name);
			if (index < 0) throw new UnityException("Scene " + name + " is not registered");
			Engine.pendingLevel = index;
		}

		public static AsyncOperation LoadLevelAsync(int index)
		{
			AsyncOperation op = new AsyncOperation(index);
			Engine.pendingAsync = op;
			return op;
		}
	}

	/// <summary>A scene loading in the background; it holds at 0.9 until allowSceneActivation.</summary>
	public class AsyncOperation
	{
		public const float LOAD_SECONDS = 1f;
		private readonly int _level;
		public bool allowSceneActivation = true;
		public int priority;
		public float progress { get; private set; }
		public bool isDone { get; private set; }

		internal AsyncOperation(int level) { _level = level; }

		internal void tick(float dt)
		{
			// Progress follows frame time over a fixed LOAD_SECONDS rather than a real load: with
			// dt 0.25 it reads 0.225, 0.45, 0.675, then 0.9.
			if (progress < 0.9f) progress = Math.Min(0.9f, progress + 0.9f * dt / LOAD_SECONDS);
			if (progress >= 0.9f && allowSceneActivation) {
				Engine.pendingAsync = null;
				Engine.LoadScene(_level);
				progress = 1f;
				isDone = true;
			}
		}
	}

	public static class Screen
	{
		/// <summary>Settings: portrait 640x960 unless the host says otherwise.</summary>
		public static int width = 640;
		public static int height = 960;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn Device"; } }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Equal to the simulated Time.time, so it only moves with the frames the host steps, while
		/// Unity's counts real seconds since startup.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }

		internal static void advance(float dt)
		{
			deltaTime = dt;
			time += dt;
		}
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		internal static void press(KeyCode key) { pending.Add(key); }

		internal static void beginFrame()
		{
			down.UnionWith(pending);
			pending.Clear();
		}

		internal static void endFrame() { down.Clear(); }
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, string> _values;

		private static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		private static Dictionary<string, string> values {
			get {
				if (_values == null) {
					_values = File.Exists(file)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
						: new Dictionary<string, string>();
				}
				return _values;
			}
		}

		internal static void reload() { _values = null; }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			return values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value.ToString(); }

		public static string GetString(string key) { return GetString(key, string.Empty); }

		public static string GetString(string key, string defaultValue)
		{
			return values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) { values[key] = value; }

		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(values)); }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		/// <summary>A setting: the folder of the game's resources, next to the build by default.</summary>
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

		public static Object Load(string path, Type type)
		{
			string dir = Path.GetDirectoryName(Path.Combine(folder, path));
			if (!Directory.Exists(dir)) return null;
			string found = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Concat(Directory.GetFiles(dir, Path.GetFileName(path)))
				.FirstOrDefault();
			// Only text assets load here: any type that TextAsset can't be assigned to gives null,
			// while Unity also loads textures, prefabs and other assets.
			if (found == null || !type.IsAssignableFrom(typeof(TextAsset))) return null;
			return new TextAsset(File.ReadAllText(found));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class HideInInspector : Attribute { }
}
