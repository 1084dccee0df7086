// Stand-in for Unity (UnityEngine): Component, a part of a GameObject
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		internal bool started;
		internal bool onEnabled;

		internal override string Name { get { return go.objName; } set { go.objName = value; } }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		public T GetComponent<T> () { return go.GetComponent<T>(); }
		public Component GetComponent (Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T> () { return go.GetComponents<T>(); }
		/// <summary>
		/// Has no includeInactive overload here; Unity's has one that searches inactive children
		/// too.
		/// </summary>
		public T GetComponentInChildren<T> () { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
	}
}
