// Stand-in for Unity (UnityEngine): Object (names, Instantiate with prefab cloning, Destroy, finding, null on destroy)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal string objName = "";
		internal bool destroyed;
		internal bool pendingDestroy;

		internal virtual string Name { get { return objName; } set { objName = value; } }

		public string name { get { return Name; } set { Name = value; } }

		internal static bool IsNull (Object o) { return (object)o == null || o.destroyed; }

		public static bool operator == (Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull(o); }

		public override bool Equals (object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode () { return base.GetHashCode(); }
		public override string ToString () { return name + " (" + GetType().FullName + ")"; }

		public static T Instantiate<T> (T original) where T : Object { return (T)Clone(original, null, false, default, default); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }
		public static T Instantiate<T> (T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, default, default); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }
		public static Object Instantiate (Object original) { return Clone(original, null, false, default, default); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }

		public static void Destroy (Object obj) {
			if (!IsNull(obj)) Host.MarkDestroy(obj);
		}

		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			if (go.transform.parent != null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
			go.dontDestroyOnLoad = true;
		}

		public static T FindObjectOfType<T> () where T : Object {
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			List<T> found = new List<T>();
			if (typeof(GameObject).IsAssignableFrom(typeof(T))) {
				foreach (GameObject go in Host.objects)
					if (!go.destroyed && go.activeInHierarchy) found.Add((T)(Object)go);
			} else {
				foreach (Component c in Host.components)
					if (!c.destroyed && c is T t && c.gameObject.activeInHierarchy) found.Add(t);
			}
			return found.ToArray();
		}

		// Clones the original's whole hierarchy and re-points references into it at the clone's counterparts.
		static Object Clone (Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation) {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			root.objName = src.objName + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is Component c && !(c is Transform)) RemapFields(c, map);
			Transform t = root.transform;
			if (parent != null) {
				t.parentRef = parent;
				parent.children.Add(t);
			} else if (!setPose) {
				t.localPosition = src.transform.position;
				t.localRotation = src.transform.rotation;
			}
			if (setPose) {
				t.position = position;
				t.rotation = rotation;
			}
			Host.SyncTree(root);
			return map[original];
		}

		static GameObject CloneTree (GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(src.objName);
			go.active = src.active;
			Transform t = go.transform, st = src.transform;
			t.localPositionValue = st.localPositionValue;
			t.localRotationValue = st.localRotationValue;
			t.localScale = st.localScale;
			t.eulerHint = st.eulerHint;
			if (parent != null) {
				t.parentRef = parent;
				parent.children.Add(t);
			}
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.components) {
				if (c is Transform) continue;
				// MemberwiseClone copies every field, including private and unserialized ones, and
				// CopyValue then gives arrays, Lists and Dictionaries fresh copies. Unity's
				// Instantiate copies only serialized fields, so other fields keep their initial
				// values in a Unity clone.
				Component copy = (Component)c.MemberwiseClone();
				copy.go = go;
				copy.destroyed = copy.pendingDestroy = copy.awoken = copy.started = copy.onEnabled = false;
				go.components.Add(copy);
				Host.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children) CloneTree(child.gameObject, t, map);
			return go;
		}

		static void RemapFields (Component c, Dictionary<Object, Object> map) {
			for (Type type = c.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType) {
				foreach (FieldInfo f in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					object v = f.GetValue(c);
					if (v == null) continue;
					object nv = CopyValue(v, map);
					if (!ReferenceEquals(v, nv)) f.SetValue(c, nv);
				}
			}
		}

		static object CopyValue (object v, Dictionary<Object, Object> map) {
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : v;
			if (v is Array a && a.Rank == 1) {
				Array copy = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++)
						if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
				return copy;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) copy.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>)) {
				IDictionary copy = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in (IDictionary)v) copy.Add(e.Key, e.Value);
				return copy;
			}
			return v;
		}
	}
}
