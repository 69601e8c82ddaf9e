// Stand-in for the Unity engine's static services: Time, Input, Application, Resources, Debug, PlayerPrefs,
// and the attribute and yield types the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, unscaledDeltaTime, time;
		public static float timeScale = 1f;
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), pending = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public static class Application
	{
		public static void LoadLevel(string name) { EngineHost.QueueLoad(name); }
	}

	public static class Resources
	{
		public static Object Load(string path) { Object o; return EngineHost.resources.TryGetValue(path, out o) ? o : null; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	// Saved preferences, kept in one text file (a key and its value a line, tab between) whose path the host sets.
	public static class PlayerPrefs
	{
		static string path = "playerprefs.txt";
		static Dictionary<string, string> data;
		public static string FilePath { get { return path; } set { path = value; data = null; } }

		static Dictionary<string, string> Data
		{
			get
			{
				if (data != null) return data;
				data = new Dictionary<string, string>();
				if (File.Exists(path))
					foreach (var line in File.ReadAllLines(path))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) data[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				return data;
			}
		}

		static string Get(string key) { string v; return Data.TryGetValue(key, out v) ? v : null; }
		static void Set(string key, string value) { Data[key] = value; }

		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { var v = Get(key); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key) ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		/// <summary>
		/// Tabs and line breaks become spaces here so that each key stays on one line of the file.
		/// Unity stores the string as given.
		/// </summary>
		public static void SetString(string key, string value) { Set(key, (value ?? "").Replace("\n", " ").Replace("\t", " ")); }
		public static void Save()
		{
			var lines = new List<string>();
			foreach (var kv in Data) lines.Add(kv.Key + "\t" + kv.Value);
			File.WriteAllLines(path, lines);
		}
	}
}
