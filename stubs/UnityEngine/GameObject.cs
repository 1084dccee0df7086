// Stand-in for Unity (UnityEngine): GameObject, its components and its active state
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool dontDestroyOnLoad;
		readonly Transform m_Transform;

		public GameObject () : this("New Game Object") { }

		public GameObject (string name) {
			objName = name;
			m_Transform = new Transform();
			m_Transform.go = this;
			components.Add(m_Transform);
			Host.objects.Add(this);
			Host.components.Add(m_Transform);
		}

		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && ((object)m_Transform.parentRef == null || m_Transform.parentRef.go.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			if (active == value) return;
			active = value;
			Host.SyncTree(this);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>
		/// Adds any type again, Transform too; Unity refuses a second Transform and returns null.
		/// </summary>
		public Component AddComponent (Type componentType) {
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.go = this;
			components.Add(c);
			Host.components.Add(c);
			Host.Sync(c);
			return c;
		}

		public T GetComponent<T> () {
			foreach (Component c in components)
				if (c is T t) return t;
			return default;
		}

		public Component GetComponent (Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T> () {
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T> () {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default;
		}

		public T[] GetComponentsInChildren<T> (bool includeInactive = false) {
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T> (GameObject go, bool includeInactive, List<T> found) {
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components)
				if (c is T t) found.Add(t);
			foreach (Transform child in go.transform.children) Collect(child.go, includeInactive, found);
		}
	}
}
