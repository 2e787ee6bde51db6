// Stand-in for the Unity engine's device, screen, input, storage, sound, camera and service calls,
// not the engine. What leaves the game (logs, sounds, movie, web page, vibration, achievements,
// level loads) is recorded in Engine.Events for the host to print. Art is blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// The frame's time scaled by timeScale.
		/// </summary>
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
		public static float realtimeSinceStartup { get { return Engine.realTime; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches { get { return Engine.touches; } }
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 320;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Events.Add("Debug.Log: " + message); }
	}

	/// <summary>
	/// In memory; the host loads them from a file and saves them back when it quits.
	/// </summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		private static string file;

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return HasKey(key) ? int.Parse(values[key]) : defaultValue; }
		public static string GetString(string key) { return HasKey(key) ? values[key] : ""; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteKey(string key) { values.Remove(key); }

		/// <summary>
		/// One key=value a line. No file keeps them in memory only, and starts empty.
		/// </summary>
		public static void Load(string path)
		{
			file = path;
			values.Clear();
			if (path == null || !File.Exists(path)) return;
			foreach (string line in File.ReadAllLines(path))
			{
				int at = line.IndexOf('=');
				if (at > 0) values[line.Substring(0, at)] = line.Substring(at + 1);
			}
		}

		public static void Save()
		{
			if (file != null) File.WriteAllLines(file, values.Select(v => v.Key + "=" + v.Value));
		}
	}

	public enum RuntimePlatform { IPhonePlayer, Android }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void LoadLevel(string name)
		{
			Engine.Events.Add("Application.LoadLevel: " + name);
			Engine.LevelToLoad = name;
		}

		public static void OpenURL(string url) { Engine.Events.Add("Application.OpenURL: " + url); }
	}

	public enum iPhoneMovieControlMode { Full, Minimal, CancelOnTouch, Hidden }
	public enum iPhoneMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class iPhoneUtils
	{
		public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode, iPhoneMovieScalingMode scalingMode)
		{
			Engine.Events.Add("iPhoneUtils.PlayMovie: " + path + " " + controlMode + " " + scalingMode);
		}

		public static void Vibrate() { Engine.Events.Add("iPhoneUtils.Vibrate"); }
	}

	/// <summary>
	/// The sign-in and achievement service is not here: what is reported is recorded and accepted.
	/// </summary>
	public static class Social
	{
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Engine.Events.Add("Social.ReportProgress: " + achievementID + " " + progress);
			if (callback != null) callback(true);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Engine.Events.Add("Social.ReportScore: " + score + " to " + board);
			if (callback != null) callback(true);
		}
	}

	public static class Resources
	{
		/// <summary>
		/// Every resource the game loads is a sound: a blank clip named by its path.
		/// </summary>
		public static Object Load(string path) { return new AudioClip { name = path }; }
	}

	public class AudioClip : Object { }

	public class AudioListener : Component
	{
		public static float volume = 1;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1, pitch = 1, minDistance = 1, maxDistance = 500;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Engine.Events.Add("AudioSource.Play: " + (clip == null ? "nothing" : clip.name) + (loop ? " looping" : "") + " pitch " + pitch + " volume " + volume);
		}

		public void Stop() { isPlaying = false; }
	}

	public class Camera : Component
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get { return Engine.Live<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
		}

		/// <summary>
		/// Pixel x and y (from the bottom left) and a distance along the view give the point in the world.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float halfHeight = p.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			float halfWidth = halfHeight * Screen.width / Screen.height;
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * halfWidth, (p.y / Screen.height * 2 - 1) * halfHeight, p.z);
			return transform.position + transform.rotation * local;
		}
	}

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Material : Object
	{
		public void SetVector(string property, Vector4 value) { }
		public void SetFloat(string property, float value) { }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	public class MeshRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public class EllipsoidParticleEmitter : ParticleEmitter { }
}
