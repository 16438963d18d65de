// Stand-in for the Unity engine (not the engine): the frame loop a host runs, with time, input,
// coroutines and messages, and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's loop. A frame: Start where due, FixedUpdate and trigger messages unless the time
	/// scale is 0, Update, coroutines whose wait is over, OnRenderImage, then pending Destroys and the
	/// end of input edges.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int frame;
		/// <summary>The game's time in frames: each frame adds the time scale.</summary>
		internal static float scaledFrames;
		static readonly List<Object> pendingDestroys = new List<Object>();
		static List<Action> nextFrame = new List<Action>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		class Routine { public MonoBehaviour owner; public IEnumerator steps; public float wakeAt; }

		/// <summary>Empties the scene and the loop's state, for a new scene.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects)
				g.destroyed = true;
			objects.Clear();
			pendingDestroys.Clear();
			nextFrame.Clear();
			routines.Clear();
			Physics.touching.Clear();
			Input.Reset();
			frame = 0;
			scaledFrames = 0;
			Time.timeScale = 1f;
		}

		public static void Step(int frames = 1)
		{
			for (int n = 0; n < frames; n++)
				Frame();
		}

		static void Frame()
		{
			frame++;
			scaledFrames += Time.timeScale;
			var due = nextFrame;
			nextFrame = new List<Action>();
			foreach (Action a in due)
				a();
			var live = Active<Component>().Where(c => c.addedFrame < frame).ToList();
			foreach (Component c in live)
				if (!c.started && Running(c))
				{
					c.started = true;
					Send(c, "Start");
				}
			if (Time.timeScale > 0)
			{
				foreach (Component c in live)
					if (c.started && Running(c))
						Send(c, "FixedUpdate");
				Physics.SendTriggers();
			}
			foreach (Component c in live)
				if (c.started && Running(c))
					Send(c, "Update");
			foreach (Routine r in routines.ToList())
				if (r.owner == null || !r.owner.gameObject.activeInHierarchy)
					routines.Remove(r);
				else if (Time.time >= r.wakeAt - 0.0001f && !Advance(r))
					routines.Remove(r);
			Camera.RenderAll();
			while (pendingDestroys.Count > 0)
			{
				Object o = pendingDestroys[0];
				pendingDestroys.RemoveAt(0);
				Destroy(o, true);
			}
			Input.EndFrame();
		}

		/// <summary>The components of that type on active objects.</summary>
		internal static IEnumerable<T> Active<T>() where T : Component
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>();
		}

		static bool Running(Component c) { return !c.destroyed && c.isEnabled && c.gameObject.activeInHierarchy; }

		/// <summary>Runs the action at the start of the next frame, as a network's answer comes.</summary>
		internal static void Later(Action action) { nextFrame.Add(action); }

		internal static void Wake(Component c)
		{
			if (!c.awake)
			{
				c.awake = true;
				Send(c, "Awake");
			}
			if (c.isEnabled)
				Send(c, "OnEnable");
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			var r = new Routine { owner = owner, steps = steps };
			if (Advance(r))
				routines.Add(r);
		}

		static bool Advance(Routine r)
		{
			try
			{
				if (!r.steps.MoveNext())
					return false;
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return false;
			}
			var wait = r.steps.Current as WaitForSeconds;
			r.wakeAt = Time.time + (wait != null ? wait.seconds : Time.deltaTime / 2);
			return true;
		}

		internal static void Destroy(Object obj, bool now)
		{
			if (obj == null)
				return;
			if (!now)
			{
				pendingDestroys.Add(obj);
				return;
			}
			var g = obj as GameObject;
			var c = obj as Component;
			if (g != null)
			{
				g.SetActive(false);
				foreach (Transform t in g.GetComponentsInChildren<Transform>())
				{
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
					foreach (Component part in t.gameObject.components)
						part.destroyed = true;
				}
				g.transform.parent = null;
			}
			else if (c != null)
			{
				if (c.isEnabled && c.gameObject.activeInHierarchy)
					Send(c, "OnDisable");
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		/// <summary>Calls the method of that name on the component if it has one, whatever its access;
		/// an exception in it is logged, as the engine does. Returns whether it had one.</summary>
		internal static bool Send(Component c, string name, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), name, args.Length);
			if (m == null)
				return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		internal static bool SendAll(GameObject g, string name, params object[] args)
		{
			bool any = false;
			foreach (Component c in g.components.ToList())
				any |= Send(c, name, args);
			return any;
		}

		/// <summary>Sends the message to every active object.</summary>
		internal static void Broadcast(string name, params object[] args)
		{
			foreach (GameObject g in objects.Where(o => o.activeInHierarchy).ToList())
				SendAll(g, name, args);
		}

		static MethodInfo Find(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != typeof(Component); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && (m.GetParameters().Length == 0 || m.GetParameters().Length == argCount));
			return methods[key] = found;
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>One frame is 0.02 s; the game's time runs timeScale times as fast.</summary>
	public static class Time
	{
		public static float timeScale { get; set; }
		public static float time { get { return Engine.scaledFrames * fixedDeltaTime; } }
		public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public enum KeyCode { F, M, UpArrow, DownArrow }

	/// <summary>Reads a state that the host sets; Down and Up hold for the one frame after the change.</summary>
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>(), released = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static void SetButton(string name, bool down)
		{
			if (down ? held.Add(name) : held.Remove(name))
				(down ? pressed : released).Add(name);
		}
		public static void SetKey(KeyCode key, bool down) { SetButton("key " + key, down); }
		public static void SetAxis(string name, float value) { axes[name] = value; }

		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return pressed.Contains(name); }
		public static bool GetButtonUp(string name) { return released.Contains(name); }
		public static float GetAxis(string name)
		{
			float value;
			return axes.TryGetValue(name, out value) ? value : 0f;
		}
		public static bool GetKey(KeyCode key) { return GetButton("key " + key); }
		public static bool GetKeyDown(KeyCode key) { return GetButtonDown("key " + key); }

		internal static void EndFrame()
		{
			pressed.Clear();
			released.Clear();
		}
		internal static void Reset()
		{
			EndFrame();
			held.Clear();
			axes.Clear();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		/// <summary>A folder under the working directory.</summary>
		public static string persistentDataPath { get { return Path.Combine(Directory.GetCurrentDirectory(), "PersistentData"); } }
	}
}
