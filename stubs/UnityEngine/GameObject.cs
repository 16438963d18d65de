// Stand-in for the Unity engine (not the engine): GameObject, its components and its messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>Sends Awake and OnEnable, or OnDisable, to each object whose activeInHierarchy changes.</summary>
		public void SetActive(bool value)
		{
			if (active == value)
				return;
			var tree = GetComponentsInChildren<Transform>().Select(t => t.gameObject).ToList();
			var before = tree.Select(g => g.activeInHierarchy).ToList();
			active = value;
			for (int i = 0; i < tree.Count; i++)
				if (tree[i].activeInHierarchy != before[i])
					foreach (Component c in tree[i].components.ToList())
						if (value)
							Engine.Wake(c);
						else if (c.isEnabled)
							Engine.Send(c, "OnDisable");
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>By a type's name, in UnityEngine first.</summary>
		public Component AddComponent(string className)
		{
			Type type = typeof(GameObject).Assembly.GetType("UnityEngine." + className)
				?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
			return AddComponent(type);
		}

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			c.addedFrame = Engine.frame;
			components.Add(c);
			if (transform != null && activeInHierarchy)
				Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		/// <summary>
		/// Inactive children and their components are included here, whereas Unity's overload
		/// without includeInactive leaves inactive objects out.
		/// </summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			var found = new List<T>(components.OfType<T>());
			foreach (Transform child in transform)
				found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			return found.ToArray();
		}
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>Calls the method of that name on each component that has one, whatever its access;
		/// an inactive object takes no message.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy || !Engine.SendAll(this, methodName, value))
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// Only the whole name is matched here, whereas Unity's Find also reads a name containing
		/// '/' as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}
		/// <summary>
		/// A tag that no object carries gives an empty array here, even if it was never defined,
		/// whereas Unity throws for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		internal bool awake, started;
		internal int addedFrame;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		internal virtual bool isEnabled { get { return true; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		/// <summary>Itself first, then its parents.</summary>
		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.GetComponent<T>() != null)
					return t.GetComponent<T>();
			return null;
		}
		public Light light { get { return GetComponent<Light>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		internal override bool isEnabled { get { return m_Enabled; } }
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				if (awake && gameObject.activeInHierarchy)
					Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(System.Collections.IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}
}
