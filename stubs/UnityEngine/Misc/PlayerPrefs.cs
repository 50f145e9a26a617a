// Stand-in for Unity's PlayerPrefs (engine not on this machine): int, float and string prefs kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
	/// Saved preferences, kept in memory for the run (Host.Reset clears them).
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		/// Stores an int under the key.
		public static void SetInt(string key, int value) { values[key] = value; }
		/// The int under the key; the default when missing or of another type.
		public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		/// Stores a float under the key.
		public static void SetFloat(string key, float value) { values[key] = value; }
		/// The float under the key; the default when missing or of another type.
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		/// Stores a string under the key.
		public static void SetString(string key, string value) { values[key] = value; }
		/// The string under the key; the default when missing or of another type.
		public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		/// Whether the key holds a value.
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		/// Removes the key.
		public static void DeleteKey(string key) { values.Remove(key); }
		/// Removes every key.
		public static void DeleteAll() { values.Clear(); }
	}
}
