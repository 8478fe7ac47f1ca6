// Stand-in for Unity's UnityEngine.GameObject: components, tag, layer, activation, Find by name, path or tag, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool active = true;
		internal bool asset;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			objectName = name;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			Host.objects.Add(this);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted here; Unity throws when a tag that is not defined is set.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept here; Unity logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (tr.parentT == null || tr.parentT.gameObject.activeInHierarchy);
		// False for prefab assets (Host.Prefab) and what is parented under them: they get no messages.
		internal bool inScene => !destroyed && !tr.root.gameObject.asset;

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy && inScene) Activate(this, value);
		}

		// Awake (first time) and OnEnable, or OnDisable, down the hierarchy whose activeInHierarchy changed.
		internal static void Activate(GameObject g, bool on)
		{
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.destroyed || g.activeInHierarchy != on) continue;
				if (on)
				{
					if (!b.awoken) { b.awoken = true; b.Message("Awake"); }
					if (b.enabledSelf && !b.destroyed) b.Message("OnEnable");
				}
				else
				{
					if (b.awoken && b.enabledSelf) b.Message("OnDisable");
					Host.coroutines.RemoveAll(co => co.owner == b);
				}
			}
			foreach (Transform child in g.tr.children.ToArray())
				if (child.gameObject.active) Activate(child.gameObject, on);
		}

		public T AddComponent<T>() where T : Component => (T)Add(typeof(T), true);

		internal Component Add(Type type, bool wake)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) Add(r.m_Type0, wake);
			if (type.IsInstanceOfType(tr)) return tr;
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			if (c is Transform t)
			{
				tr.MoveTo(t);
				components[0] = tr = t;
				return t;
			}
			components.Add(c);
			if (c is MonoBehaviour) Defaults(c, 0);
			if (wake) c.Added();
			if (c is MonoBehaviour b)
			{
				Host.behaviours.Add(b);
				if (wake && activeInHierarchy && inScene)
				{
					b.awoken = true;
					b.Message("Awake");
					if (b.enabledSelf && !b.destroyed) b.Message("OnEnable");
				}
			}
			return c;
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found) return found;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			foreach (Component c in components)
				if (c is T t) found.Add(t);
			return found.ToArray();
		}

		// Like Unity: only components on active objects (this one included).
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			Collect(tr, found);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found)
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components)
				if (c is T x) found.Add(x);
			foreach (Transform child in t.children) Collect(child, found);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.parentT)
				if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent<T>() is T found) return found;
			return default(T);
		}

		// Every MonoBehaviour of an active scene object, also disabled ones; one method each (see MonoBehaviour.Send).
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy || !inScene) return;
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && b.Send(methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		// Active scene objects only; "a/b" matches an object b whose parent is a ("/a/b": a is a root).
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (GameObject g in Host.objects)
			{
				if (!g.activeInHierarchy || !g.inScene) continue;
				Transform t = g.tr;
				int i = parts.Length - 1;
				for (; i >= 0 && t != null && t.name == parts[i]; i--) t = t.parentT;
				if (i < 0 && (!rooted || t == null)) return g;
			}
			return null;
		}

		/// <summary>
		/// With no tag list, an unknown tag gives an empty array here, and null from
		/// FindGameObjectWithTag; Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Host.objects.FindAll(g => g.tag == tag && g.activeInHierarchy && g.inScene).ToArray();

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
	}
}
