using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The engine stand-in is one static world, so the tests take turns.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene as the host does, in a process whose game statics are as at its start.
/// </summary>
static class Play
{
	private static Dictionary<FieldInfo, object> initial;

	public static Session Start(string scene, string prefsFile = null, int seed = 0)
	{
		IEnumerable<FieldInfo> statics = typeof(GameController).Assembly.GetTypes()
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly);
		if (initial == null) initial = statics.ToDictionary(f => f, f => f.GetValue(null));
		foreach (KeyValuePair<FieldInfo, object> f in initial) f.Key.SetValue(null, f.Value);
		return new Session(scene, seed, prefsFile);
	}

	public static string TempPrefs()
	{
		string path = Path.GetTempFileName();
		File.Delete(path);
		return path;
	}

	/// <summary>
	/// A device whose locale writes decimals with a comma, for the rest of the test.
	/// </summary>
	public static void DecimalComma()
	{
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		CultureInfo.CurrentCulture = comma;
	}

	public static string Drawn { get { return string.Join(" | ", Engine.Drawn); } }

	public static bool Printed(this Session s, string text) { return s.Output.Any(l => l.Contains(text)); }

	public static GameController Game { get { return GameController.getInstance(); } }
}
