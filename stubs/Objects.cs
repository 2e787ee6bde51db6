// Stand-in for the Unity engine, not the engine: objects, components and the frame loop that the
// host drives. Only what the game's scripts and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// False for null and for what Destroy has removed.
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		/// <summary>
		/// Copies the object of a prefab or scene object with all its components, fields and all, and
		/// gives back the copy of what was passed: the new object or its matching component.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			Object result = copy;
			foreach (Component c in source.components)
			{
				Component clone = copy.transform;
				if (c is Transform) copy.transform.localScale = ((Transform)c).localScale;
				else
				{
					clone = (Component)c.MemberwiseClone();
					clone.gameObject = copy;
					copy.components.Add(clone);
				}
				if (c == original) result = clone;
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (MonoBehaviour b in copy.components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, "Awake");
			return result;
		}

		public static void Destroy(Object o)
		{
			if (o != null) Engine.toDestroy.Add(o);
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.scene.SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && c).ToArray();
		}

		public static void DontDestroyOnLoad(Object o)
		{
			(o as GameObject ?? ((Component)o).gameObject).keep = true;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool active = true;
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		private readonly bool prefab;

		public GameObject(string name) : this(name, false) { }

		/// <summary>
		/// A prefab stays out of the scene: it is neither updated nor found, only copied.
		/// </summary>
		public GameObject(string name, bool prefab)
		{
			this.name = name;
			this.prefab = prefab;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			if (!prefab) Engine.scene.Add(this);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>
		/// Matches the component's own type or any type it derives from, by name.
		/// </summary>
		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => {
				for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return true;
				return false;
			});
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string type)
		{
			return AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetTypes().FirstOrDefault(t => t.Name == type)).First(t => t != null));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!prefab && c is MonoBehaviour) Engine.Call((MonoBehaviour)c, "Awake");
			return c;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Runs the routine at once up to its first yield; the loop goes on with it each frame.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(new Engine.Routine { owner = this, steps = routine });
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// The player loop, which Unity keeps to itself; the host calls it frame by frame.
	/// </summary>
	public static class Engine
	{
		/// <summary>
		/// What left the game, in order: log lines, sounds, device and service calls, level loads.
		/// </summary>
		public static readonly List<string> Events = new List<string>();

		/// <summary>
		/// The texts the GUI drew in the last frame; buttons in brackets.
		/// </summary>
		public static readonly List<string> Drawn = new List<string>();

		/// <summary>
		/// Set by Application.LoadLevel; the host takes it at the frame's end.
		/// </summary>
		public static string LevelToLoad;

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static Touch[] touches = new Touch[0];
		internal static float time;
		internal static float realTime;
		private static int frame;
		private static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		private static readonly List<Routine> routines = new List<Routine>();

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wakeAt;
			public int frame;
		}

		public static void Reset()
		{
			Events.Clear();
			Drawn.Clear();
			LevelToLoad = null;
			scene.Clear();
			toDestroy.Clear();
			started.Clear();
			routines.Clear();
			Physics.touching.Clear();
			touches = new Touch[0];
			time = realTime = frame = 0;
			Time.timeScale = 1;
			Time.deltaTime = 0;
			GUI.skin = new GUISkin();
		}

		/// <summary>
		/// One frame: Start for what is new, physics, Update, coroutines, OnGUI, then what was
		/// destroyed goes. What was made during the frame has neither Update nor OnGUI before its Start.
		/// </summary>
		public static void Frame(float seconds, Touch[] frameTouches)
		{
			frame++;
			realTime += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			time += Time.deltaTime;
			touches = frameTouches;
			Drawn.Clear();
			foreach (MonoBehaviour b in Behaviours()) if (started.Add(b)) Call(b, "Start");
			// At the time scale that Start may just have set, as the fixed step is.
			Physics.Step(seconds * Time.timeScale);
			foreach (MonoBehaviour b in Behaviours()) if (b && started.Contains(b)) Call(b, "Update");
			foreach (Routine r in routines.ToList())
			{
				routines.Remove(r);
				if (!r.owner) continue;
				if (r.frame == frame || time < r.wakeAt) routines.Add(r);
				else Resume(r);
			}
			foreach (MonoBehaviour b in Behaviours()) if (b && started.Contains(b)) Call(b, "OnGUI");
			EndOfFrame();
		}

		/// <summary>
		/// A level load: every object that is not kept across loads goes.
		/// </summary>
		public static void Unload()
		{
			toDestroy.AddRange(scene.Where(g => !g.keep));
			EndOfFrame();
		}

		public static void Quit()
		{
			foreach (MonoBehaviour b in Behaviours()) Call(b, "OnApplicationQuit");
		}

		internal static IEnumerable<T> Live<T>() where T : Component
		{
			return scene.Where(g => g.active).SelectMany(g => g.components.OfType<T>()).ToList();
		}

		private static IEnumerable<MonoBehaviour> Behaviours() { return Live<MonoBehaviour>(); }

		internal static void Resume(Routine r)
		{
			if (!r.steps.MoveNext()) return;
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.wakeAt = time + (wait == null ? 0 : wait.seconds);
			r.frame = frame;
			routines.Add(r);
		}

		internal static void Call(MonoBehaviour b, string method, params object[] args)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		private static void EndOfFrame()
		{
			foreach (Object o in toDestroy)
			{
				GameObject g = o as GameObject;
				if (g != null)
				{
					scene.Remove(g);
					foreach (Component c in g.components) c.destroyed = true;
				}
				else ((Component)o).gameObject.components.Remove((Component)o);
				o.destroyed = true;
			}
			toDestroy.Clear();
		}
	}
}
