// Stand-in for Unity (UnityEngine): Host, the stub-only engine loop the host program drives (frames, lifecycle, coroutines)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Host
	{
		// Exceptions thrown by the game's messages and coroutines during the frames, as "Type: message".
		public static readonly List<string> Errors = new List<string>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroys = new List<Object>();
		static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();
		static int frame;

		/// <summary>
		/// Only these seven messages are looked up and sent; Unity also sends FixedUpdate, OnGUI,
		/// collision and other messages, which never run here.
		/// </summary>
		class Messages
		{
			public MethodInfo awake, onEnable, start, update, lateUpdate, onDisable, onDestroy;
		}

		/// <summary>
		/// Runs one frame in the order Start, Update, coroutines, LateUpdate, deferred destroys,
		/// then any pending scene load; unlike Unity's loop there is no FixedUpdate, physics or
		/// rendering step.
		/// </summary>
		public static void Step (float dt) {
			frame++;
			Time.Advance(dt);
			bool startedAny = true;
			while (startedAny) {
				startedAny = false;
				for (int i = 0; i < components.Count; i++) {
					if (components[i] is MonoBehaviour mb && !mb.started && mb.onEnabled && !mb.pendingDestroy) {
						mb.started = true;
						startedAny = true;
						Call(mb, MessagesOf(mb).start);
					}
				}
			}
			for (int i = 0; i < components.Count; i++)
				if (Runs(components[i])) Call(components[i], MessagesOf(components[i]).update);
			int count = coroutines.Count;
			for (int i = 0; i < count; i++) {
				Coroutine c = coroutines[i];
				if (c.done || c.running) continue;
				if (!OwnerRuns(c)) Stop(c);
				else if (Ready(c)) Resume(c);
			}
			coroutines.RemoveAll(c => c.done);
			for (int i = 0; i < components.Count; i++)
				if (Runs(components[i])) Call(components[i], MessagesOf(components[i]).lateUpdate);
			for (int i = 0; i < pendingDestroys.Count; i++) DestroyNow(pendingDestroys[i]);
			pendingDestroys.Clear();
			if (SceneManager.pendingLoad != null) SceneManager.CarryOutLoad();
			Compact();
			Input.EndFrame();
		}

		public static void Clear () {
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && (object)go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			pendingDestroys.Clear();
			SceneManager.Clear();
			Time.timeScale = 1f;
			Input.Reset();
			TouchScreenKeyboard.current = null;
			Errors.Clear();
		}

		static bool Runs (Component c) {
			return c is MonoBehaviour mb && mb.started && mb.onEnabled && !mb.pendingDestroy;
		}

		static Messages MessagesOf (Component c) {
			Type type = c.GetType();
			if (messages.TryGetValue(type, out Messages m)) return m;
			m = new Messages {
				awake = Find(type, "Awake"), onEnable = Find(type, "OnEnable"), start = Find(type, "Start"),
				update = Find(type, "Update"), lateUpdate = Find(type, "LateUpdate"),
				onDisable = Find(type, "OnDisable"), onDestroy = Find(type, "OnDestroy")
			};
			messages[type] = m;
			return m;
		}

		static MethodInfo Find (Type type, string name) {
			for (; type != typeof(MonoBehaviour) && type != null; type = type.BaseType) {
				MethodInfo mi = type.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (mi != null) return mi;
			}
			return null;
		}

		static void Call (Component c, MethodInfo mi) {
			if (mi == null) return;
			object result = null;
			try {
				result = mi.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
			} catch (Exception e) {
				Report(e);
			}
			if (result is IEnumerator routine) StartCoroutine((MonoBehaviour)c, routine);
		}

		internal static void Guard (Action action) {
			try {
				action();
			} catch (Exception e) {
				Report(e);
			}
		}

		/// <summary>
		/// Unity logs an uncaught exception as an exception entry; here it is also stored in Errors
		/// and logged as an error whose trace stops before the first System.Reflection frame.
		/// </summary>
		static void Report (Exception e) {
			Errors.Add(e.GetType().Name + ": " + e.Message);
			string trace = (e.StackTrace ?? "").Split("   at System.Reflection.")[0].TrimEnd();
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + trace);
		}

		// Brings a component's Awake/OnEnable/OnDisable state in line with its object's active state and its enabled flag.
		internal static void Sync (Component c) {
			if (c.destroyed) return;
			bool active = c.go.activeInHierarchy;
			MonoBehaviour mb = c as MonoBehaviour;
			if (active && !c.awoken && !c.pendingDestroy) {
				c.awoken = true;
				if (mb != null) Call(mb, MessagesOf(mb).awake);
			}
			active = c.go.activeInHierarchy;
			bool want = active && !c.pendingDestroy && (!(c is Behaviour b) || b.isEnabled);
			if (want && !c.onEnabled) {
				c.onEnabled = true;
				if (mb != null) Call(mb, MessagesOf(mb).onEnable);
			} else if (!want && c.onEnabled) {
				c.onEnabled = false;
				if (mb != null) Call(mb, MessagesOf(mb).onDisable);
			}
			if (mb != null && (!active || c.pendingDestroy)) StopCoroutines(mb);
		}

		internal static void SyncTree (GameObject go) {
			foreach (Component c in go.components.ToArray()) Sync(c);
			foreach (Transform child in go.transform.children.ToArray()) SyncTree(child.go);
		}

		internal static void MarkDestroy (Object o) {
			if (o is Transform) {
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			if (o.pendingDestroy) return;
			if (o is GameObject go) MarkTree(go);
			else o.pendingDestroy = true;
			pendingDestroys.Add(o);
		}

		static void MarkTree (GameObject go) {
			go.pendingDestroy = true;
			foreach (Component c in go.components) c.pendingDestroy = true;
			foreach (Transform child in go.transform.children) MarkTree(child.go);
		}

		internal static void DestroyNow (Object o) {
			if (o.destroyed) return;
			if (o is GameObject go) {
				MarkTree(go);
				DisableTree(go);
				OnDestroyTree(go);
				if ((object)go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
			} else if (o is Component c) {
				c.pendingDestroy = true;
				Sync(c);
				if (c.awoken && c is MonoBehaviour mb) Call(mb, MessagesOf(mb).onDestroy);
				c.destroyed = true;
				c.go.components.Remove(c);
			} else {
				o.destroyed = true;
			}
		}

		static void DisableTree (GameObject go) {
			foreach (Component c in go.components.ToArray()) Sync(c);
			foreach (Transform child in go.transform.children.ToArray()) DisableTree(child.go);
		}

		static void OnDestroyTree (GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				if (c.awoken && c is MonoBehaviour mb) Call(mb, MessagesOf(mb).onDestroy);
				c.destroyed = true;
			}
			go.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray()) OnDestroyTree(child.go);
		}

		static void Compact () {
			objects.RemoveAll(o => o.destroyed);
			components.RemoveAll(c => c.destroyed);
			coroutines.RemoveAll(c => c.done);
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
			if (!owner.go.activeInHierarchy || owner.pendingDestroy) {
				Debug.LogWarning("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Resume(c);
			return c;
		}

		static bool OwnerRuns (Coroutine c) {
			return !c.owner.destroyed && !c.owner.pendingDestroy && c.owner.go.activeInHierarchy;
		}

		/// <summary>
		/// A yielded WaitForEndOfFrame falls to the last branch and resumes on the next frame like
		/// a null yield, not at the end of the current frame as in Unity.
		/// </summary>
		static bool Ready (Coroutine c) {
			if (c.wait is Coroutine inner) return inner.done;
			if (frame <= c.waitFrame) return false;
			if (c.wait is WaitForSeconds) c.remaining -= Time.deltaTime;
			else if (c.wait is WaitForSecondsRealtime) c.remaining -= Time.unscaledDeltaTime;
			else return true;
			return c.remaining <= 1e-5f;
		}

		static void Resume (Coroutine c) {
			c.running = true;
			bool more = false;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Report(e);
			}
			c.running = false;
			if (c.done) return;
			if (!more) {
				c.done = true;
				foreach (Coroutine waiter in coroutines.ToArray())
					if (waiter.wait == c && !waiter.done && !waiter.running && OwnerRuns(waiter)) Resume(waiter);
				return;
			}
			object wait = c.routine.Current;
			if (wait is IEnumerator nested) wait = StartCoroutine(c.owner, nested);
			if (wait is Coroutine inner && inner.done) wait = null;
			c.wait = wait;
			c.waitFrame = frame;
			if (wait is WaitForSeconds ws) c.remaining = ws.seconds;
			else if (wait is WaitForSecondsRealtime wr) c.remaining = wr.waitTime;
		}

		internal static void Stop (Coroutine c) { c.done = true; }

		internal static void StopCoroutines (MonoBehaviour mb) {
			foreach (Coroutine c in coroutines)
				if (c.owner == mb) c.done = true;
		}
	}
}
