// A plain stand-in for the engine's saved preferences and scene loading, and for the ad service:
// not the engine, and no ads are served.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Kept in memory; Save writes them to a text file in the working folder, read back at first
	/// use.
	/// </summary>
	public static class PlayerPrefs
	{
		const string path = "PlayerPrefs.txt";
		static Dictionary<string, string> saved;

		static Dictionary<string, string> prefs => saved ??= File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

		public static bool HasKey(string key) => prefs.ContainsKey(key);
		public static int GetInt(string key) => int.TryParse(prefs.GetValueOrDefault(key), out int value) ? value : 0;
		public static void SetInt(string key, int value) => prefs[key] = value.ToString();
		public static string GetString(string key) => prefs.GetValueOrDefault(key, "");
		public static void SetString(string key, string value) => prefs[key] = value;
		public static void Save() => File.WriteAllLines(path, prefs.Select(p => p.Key + "\t" + p.Value));
		public static void DeleteAll() => prefs.Clear();
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// The host registers a builder for each scene index.
		/// </summary>
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();

		public static void LoadScene(int sceneBuildIndex) => Engine.Load(scenes[sceneBuildIndex]);
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	/// <summary>
	/// Always ready; showing an ad prints a line and reports it finished.
	/// </summary>
	public static class Advertisement
	{
		public static bool IsReady() => true;

		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("ad shown");
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
