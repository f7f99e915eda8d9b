// Stand-in for Unity's engine: GameObject (components, activation, lookup by name, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Imitates Unity's GameObject: each object owns a Transform and a component list and registers
	/// itself with Engine when constructed, while lookups, component searches and messages walk
	/// Engine's object set or the Transform parent and child links.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object {
		internal bool made;				// made by a lookup: compares equal to null (see Object.cs)
		internal bool active = true;
		internal readonly List<Component> components = new List<Component>();
		readonly Transform trans;

		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false) {
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool made) {
			this.name = name;
			this.made = made;
			trans = new Transform();
			trans.Attach(this);
			components.Add(trans);
			Engine.roots.Add(this);
		}

		internal override bool IsFake { get { return destroyed || made; } }

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get {
				for (Transform t = trans; t is not null; t = t.parent)
					if (!t.gameObject.active) return false;
				return true;
			}
		}
		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActive(bool value) {
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			if (before != activeInHierarchy) Engine.ActiveChanged(this, !before);
		}

		// ---- components
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) {
			Component c = FindComponent(type);
			// A missing concrete component type is added and returned here, unlike Unity, which
			// returns null.
			if (c is not null || destroyed || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return c;
			return AddComponent(type);
		}
		public Component GetComponent(string type) {
			Type t = Engine.FindType(type);
			return t is null ? null : GetComponent(t);
		}
		internal Component FindComponent(Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponentInParent<T>() {
			for (Transform t = trans; t is not null; t = t.parent) {
				Component c = t.gameObject.FindComponent(typeof(T));
				if (c is not null) return (T)(object)c;
			}
			// When no ancestor has T, this falls back to GetComponent, which may add one, where
			// Unity returns null.
			return GetComponent<T>();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) {
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) list.Add((T)(object)c);
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list) {
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.trans.children.ToArray()) Collect(child.gameObject, includeInactive, list);
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			if (type == typeof(Transform)) return trans;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			Engine.Added(c);
			return c;
		}

		// ---- messages
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour && !c.destroyed && Engine.Send(c, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogWarning("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			// The options argument is ignored, so no missing-receiver message is ever logged,
			// unlike Unity.
			for (Transform t = trans; t is not null; t = t.parent) t.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			// Only the children receive the options argument, and their own call ignores it the
			// same way, so a broadcast never reports a missing receiver.
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in trans.children.ToArray()) child.gameObject.BroadcastMessage(methodName, value, options);
		}

		// ---- lookup: real active objects first; else a made (fake null) root object
		public static GameObject Find(string name) {
			GameObject fake = null;
			foreach (GameObject go in Engine.AllObjects()) {
				if (!go.activeInHierarchy || !Matches(go, name)) continue;
				if (!go.made) return go;
				if (fake is null) fake = go;
			}
			if (fake is not null) return fake;
			// With no match this returns a new made object that compares equal to null, where
			// Unity returns null.
			return new GameObject(name.Substring(name.LastIndexOf('/') + 1), true);
		}
		static bool Matches(GameObject go, string path) {
			bool rooted = path.StartsWith("/");
			string[] parts = path.TrimStart('/').Split('/');
			Transform t = go.trans;
			for (int i = parts.Length - 1; i >= 0; i--) {
				if (t is null || t.gameObject.name != parts[i]) return false;
				t = t.parent;
			}
			return !rooted || t is null;
		}
		public static GameObject FindWithTag(string tag) {
			foreach (GameObject go in Engine.AllObjects()) if (go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}
	}
}
