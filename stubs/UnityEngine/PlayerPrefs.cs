// Stand-in for Unity's UnityEngine.PlayerPrefs: in memory; an int, a float and a string are kept apart as Unity keeps them.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Save does nothing in this stub and values live only in memory for the process, unlike Unity,
	/// whose Save writes the prefs to disk.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => floats.TryGetValue(key, out float v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => strings.TryGetValue(key, out string v) ? v : defaultValue;

		public static void SetInt(string key, int value) { DeleteKey(key); ints[key] = value; }
		public static void SetFloat(string key, float value) { DeleteKey(key); floats[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); strings[key] = value; }

		public static bool HasKey(string key) => ints.ContainsKey(key) || floats.ContainsKey(key) || strings.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			ints.Remove(key);
			floats.Remove(key);
			strings.Remove(key);
		}

		public static void DeleteAll()
		{
			ints.Clear();
			floats.Clear();
			strings.Clear();
		}

		public static void Save() { }
	}
}
