/*
 * Parses the command line into a scene name, run length, seed, prefs file and scripted taps, then
 * drives one Session. Taps are queued before Run, and Quit comes after it so that the prefs get
 * written back.
 */
using System;
using System.Globalization;

/// <summary>
/// The start: dotnet run --project host -- SCENE [--seconds N] [--tap T,X,Y[,HOLD]]... [--prefs FILE] [--seed N]
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length == 0 || (args[0] != "Impact" && args[0] != "Credits"))
		{
			Console.Error.WriteLine("usage: host Impact|Credits [--seconds N] [--tap T,X,Y[,HOLD]]... [--prefs FILE] [--seed N]");
			return 2;
		}
		float seconds = 10;
		int seed = 0;
		string prefs = null;
		var taps = new System.Collections.Generic.List<float[]>();
		// Options come in name and value pairs from index 1. A trailing name with no value, as in
		// "Impact --seed", is skipped without error.
		for (int i = 1; i + 1 < args.Length; i += 2)
		{
			string value = args[i + 1];
			switch (args[i])
			{
				case "--seconds": seconds = float.Parse(value, CultureInfo.InvariantCulture); break;
				case "--seed": seed = int.Parse(value); break;
				case "--prefs": prefs = value; break;
				case "--tap": taps.Add(Array.ConvertAll(value.Split(','), v => float.Parse(v, CultureInfo.InvariantCulture))); break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}

		Session session = new Session(args[0], seed, prefs) { Print = Console.WriteLine };
		// A fourth number, when given, is the hold time. Otherwise the finger stays down 0.1 s.
		foreach (float[] tap in taps) session.Tap(tap[0], tap[1], tap[2], tap.Length > 3 ? tap[3] : 0.1f);
		session.Run(seconds);
		session.Quit();
		return 0;
	}
}
