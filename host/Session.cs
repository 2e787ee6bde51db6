using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One run of the game: builds a scene, runs frames of 1/60 s on the scripted taps, loads levels,
/// and writes what a player would notice: engine events, the GUI's text when it changes, objects
/// that appear and go, and the camera's field of view while it swings.
/// </summary>
public class Session
{
	public const float FrameTime = 1 / 60f;

	public readonly List<string> Output = new List<string>();
	public Action<string> Print = line => { };
	public bool Ended;

	private readonly List<float[]> taps = new List<float[]>();
	private readonly Dictionary<GameObject, string> shown = new Dictionary<GameObject, string>();
	private int eventsShown;
	private string drawn = "";
	private float fov;

	public Session(string scene, int seed, string prefsFile)
	{
		Engine.Reset();
		UnityEngine.Random.seed = seed;
		PlayerPrefs.Load(prefsFile);
		Scenes.Build(scene);
	}

	public float Time { get { return UnityEngine.Time.realtimeSinceStartup; } }

	/// <summary>
	/// A finger at pixel (x, y), from the bottom left, at time t, held for hold seconds.
	/// </summary>
	public void Tap(float t, float x, float y, float hold = 0.1f)
	{
		taps.Add(new[] { t, x, y, hold, 0 });
	}

	public void Run(float seconds)
	{
		float end = Time + seconds - FrameTime / 2;
		while (!Ended && Time < end) Frame();
	}

	/// <summary>
	/// Quitting: OnApplicationQuit, then the prefs are written to their file.
	/// </summary>
	public void Quit()
	{
		Engine.Quit();
		PlayerPrefs.Save();
		Report();
	}

	private void Frame()
	{
		Engine.Frame(FrameTime, Touches().ToArray());
		Report();
		string level = Engine.LevelToLoad;
		if (level == null) return;
		Engine.LevelToLoad = null;
		Engine.Unload();
		if (level == "Impact") Scenes.Build(level);
		else Ended = true;
	}

	private IEnumerable<Touch> Touches()
	{
		for (int i = 0; i < taps.Count; i++)
		{
			float[] tap = taps[i];
			// tap[4]: 0 not yet down, 1 down, 2 lifted.
			if (tap[4] == 2 || Time + FrameTime / 2 < tap[0]) continue;
			TouchPhase phase = tap[4] == 0 ? TouchPhase.Began : Time >= tap[0] + tap[3] ? TouchPhase.Ended : TouchPhase.Stationary;
			tap[4] = phase == TouchPhase.Ended ? 2 : 1;
			yield return new Touch { fingerId = i, position = new Vector2(tap[1], tap[2]), phase = phase };
		}
	}

	private void Report()
	{
		while (eventsShown < Engine.Events.Count) Write(Engine.Events[eventsShown++]);

		string now = string.Join(" | ", Engine.Drawn);
		if (now != drawn) Write("GUI: " + now);
		drawn = now;

		Camera camera = Camera.main;
		if (camera && Mathf.Round(camera.fieldOfView) != fov)
		{
			fov = Mathf.Round(camera.fieldOfView);
			Write("camera at " + camera.transform.position + " fov " + fov);
		}

		List<GameObject> clones = UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject).Where(g => g.name.EndsWith("(Clone)")).ToList();
		foreach (GameObject gone in shown.Keys.Except(clones).ToList())
		{
			Write("- " + shown[gone]);
			shown.Remove(gone);
		}
		foreach (GameObject added in clones.Except(shown.Keys).ToList())
		{
			shown[added] = added.name.Replace("(Clone)", "");
			Write("+ " + shown[added] + " at " + added.transform.position);
		}
	}

	private void Write(string text)
	{
		string line = Time.ToString("F2").PadLeft(7) + "  " + text;
		Output.Add(line);
		Print(line);
	}
}
