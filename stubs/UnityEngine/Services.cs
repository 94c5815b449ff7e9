// Stand-in for the Unity engine, not Unity's code: the console, gizmos, PlayerPrefs kept in a file,
// level loading and key input, with only the members that the game's scripts call.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { System.Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { System.Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { System.Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to)
		{
			System.Console.WriteLine("Gizmos.DrawLine " + from + " - " + to);
		}
	}

	/// <summary>
	/// Kept in memory, read from PlayerPrefs.txt in the working folder on first use and written
	/// back by Save, one "type, key, value" line a value, tab-separated.
	/// </summary>
	public static class PlayerPrefs
	{
		private const string FILE_NAME = "PlayerPrefs.txt";
		private static Dictionary<string, object> values;

		private static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FILE_NAME))
					{
						foreach (string[] parts in File.ReadAllLines(FILE_NAME).Select(l => l.Split('\t', 3)))
						{
							values[parts[1]] = parts[0] == "int" ? int.Parse(parts[2]) : parts[2];
						}
					}
				}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void DeleteAll() { values = new Dictionary<string, object>(); }

		public static void Save()
		{
			File.WriteAllLines(FILE_NAME, Values.Select(p => (p.Value is int ? "int" : "string") + "\t" + p.Key + "\t" + p.Value));
		}
	}

	/// <summary>
	/// The project holds no scenes: a load records the level's name and logs it.
	/// </summary>
	public static class Application
	{
		public static string loadedLevelName { get; private set; } = string.Empty;

		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			Debug.Log("Loaded level '" + name + "'");
		}
	}

	public static class Input
	{
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}
	}
}
