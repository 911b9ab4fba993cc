// Stands in for the Unity engine: the host's part, not in the engine's API. It registers levels, runs
// frames in the engine's order and takes input; Clear empties everything between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal class Invocation {
			public MonoBehaviour owner;
			public string methodName;
			public float time;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<string> levels = new List<string>();
		internal static int frameCount;
		static readonly List<Action> builds = new List<Action>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<MonoBehaviour> sleeping = new List<MonoBehaviour>();
		static bool building;
		static int levelToLoad = -1;

		public static void AddLevel(string name, Action build) {
			levels.Add(name);
			builds.Add(build);
		}

		public static void SetKey(KeyCode key, bool down) {
			Input.SetKey(key, down);
		}

		public static void SetMouse(Vector3 screenPosition, bool leftDown) {
			Input.SetMouse(screenPosition, leftDown);
		}

		/// <summary>
		/// Start, FixedUpdate, Update, invokes, coroutines and LateUpdate, then the destroys that are due
		/// and a level load that was asked for.
		/// </summary>
		public static void Frame(float deltaTime) {
			frameCount++;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			for (bool any = true; any; ) {
				any = false;
				foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
					if (behaviour.awoken && !behaviour.started && IsRunning(behaviour)) {
						behaviour.started = any = true;
						Call(behaviour, "Start", null);
					}
				}
			}
			// FixedUpdate runs exactly once per Frame, just before Update, unlike Unity, which
			// runs it on a fixed time step and so may call it several times or not at all in one
			// frame.
			CallAll("FixedUpdate");
			CallAll("Update");
			foreach (Invocation invocation in invokes.ToArray()) {
				if (invocation.time <= Time.time && invokes.Remove(invocation) && IsRunning(invocation.owner)) {
					Call(invocation.owner, invocation.methodName, null);
				}
			}
			foreach (Coroutine coroutine in coroutines.ToArray()) {
				if (!coroutine.done && IsReady(coroutine)) {
					Step(coroutine);
				}
			}
			coroutines.RemoveAll(coroutine => coroutine.done);
			CallAll("LateUpdate");
			foreach (var pair in destroys.ToArray()) {
				if (pair.Value <= Time.time) {
					destroys.Remove(pair);
					DestroyNow(pair.Key);
				}
			}
			if (levelToLoad >= 0) {
				Load();
			}
		}

		public static void Clear() {
			foreach (GameObject gameObject in objects.ToArray()) {
				DestroyNow(gameObject);
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			sleeping.Clear();
			levels.Clear();
			builds.Clear();
			levelToLoad = -1;
			Application.loadedLevel = -1;
			frameCount = 0;
			Time.time = Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Input.Reset();
		}

		internal static void LoadLevel(int index) {
			if (index < 0 || index >= builds.Count) {
				Debug.LogError("Level " + index + " is not in the build.");
				return;
			}
			levelToLoad = index;
		}

		/// <summary>Every object but the DontDestroyOnLoad ones goes, then the level is built and woken.</summary>
		static void Load() {
			int index = levelToLoad;
			levelToLoad = -1;
			bool first = Application.loadedLevel < 0;
			foreach (GameObject gameObject in objects.ToArray()) {
				if (gameObject.transform.parent == null && !gameObject.dontDestroyOnLoad) {
					DestroyNow(gameObject);
				}
			}
			Application.loadedLevel = index;
			building = true;
			try {
				builds[index]();
			} finally {
				building = false;
			}
			foreach (MonoBehaviour behaviour in sleeping.ToArray()) {
				Wake(behaviour);
			}
			if (!first) {
				foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
					if (IsRunning(behaviour)) {
						Call(behaviour, "OnLevelWasLoaded", index);
					}
				}
			}
		}

		internal static void Wake(GameObject gameObject) {
			foreach (Component component in gameObject.components.ToArray()) {
				Wake(component);
			}
			foreach (Transform child in gameObject.transform.children.ToArray()) {
				Wake(child.gameObject);
			}
		}

		/// <summary>Awake waits while a level is built, and while its object is inactive.</summary>
		internal static void Wake(Component component) {
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour == null || behaviour.awoken) {
				return;
			}
			if (building || !behaviour.gameObject.activeInHierarchy) {
				if (!sleeping.Contains(behaviour)) {
					sleeping.Add(behaviour);
				}
				return;
			}
			sleeping.Remove(behaviour);
			behaviour.awoken = true;
			Call(behaviour, "Awake", null);
		}

		static bool IsRunning(MonoBehaviour behaviour) {
			return behaviour != null && behaviour.gameObject.activeInHierarchy;
		}

		static void CallAll(string methodName) {
			foreach (MonoBehaviour behaviour in behaviours.ToArray()) {
				if (behaviour.started && IsRunning(behaviour)) {
					Call(behaviour, methodName, null);
				}
			}
		}

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		/// <summary>
		/// Calls the named method, private or inherited, passing value where it takes one; an exception is
		/// logged, as the engine does. False when there is no such method.
		/// </summary>
		internal static bool Call(MonoBehaviour behaviour, string methodName, object value) {
			var key = new KeyValuePair<Type, string>(behaviour.GetType(), methodName);
			MethodInfo[] found;
			if (!methods.TryGetValue(key, out found)) {
				var list = new List<MethodInfo>();
				for (Type type = key.Key; type != typeof(MonoBehaviour); type = type.BaseType) {
					foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (method.Name == methodName && method.GetParameters().Length <= 1) {
							list.Add(method);
						}
					}
				}
				methods[key] = found = list.ToArray();
			}
			if (found.Length == 0) {
				return false;
			}
			MethodInfo chosen = Array.Find(found, method => method.GetParameters().Length == (value == null ? 0 : 1)) ?? found[0];
			try {
				object result = chosen.Invoke(behaviour, chosen.GetParameters().Length == 0 ? null : new object[] { value });
				if (result is IEnumerator) {
					behaviour.StartCoroutine((IEnumerator)result);
				}
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			var coroutine = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(coroutine);
			Step(coroutine);
			return coroutine;
		}

		static bool IsReady(Coroutine coroutine) {
			if (!IsRunning(coroutine.owner)) {
				coroutine.done = true;
				return false;
			}
			Coroutine inner = coroutine.waitingFor as Coroutine;
			if (inner != null) {
				return inner.done;
			}
			return frameCount > coroutine.frame && (!(coroutine.waitingFor is WaitForSeconds) || Time.time >= coroutine.resumeTime);
		}

		/// <summary>Runs to the next yield; stopped from inside, it still finishes this step.</summary>
		static void Step(Coroutine coroutine) {
			bool more = false;
			try {
				more = coroutine.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
			}
			if (!more) {
				coroutine.done = true;
				return;
			}
			coroutine.waitingFor = coroutine.routine.Current;
			coroutine.frame = frameCount;
			WaitForSeconds wait = coroutine.waitingFor as WaitForSeconds;
			if (wait != null) {
				coroutine.resumeTime = Time.time + wait.seconds;
			}
		}

		internal static void Destroy(Object obj, float delay) {
			if (obj) {
				destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
			}
		}

		static void DestroyNow(Object obj) {
			if (!obj) {
				return;
			}
			GameObject gameObject = obj as GameObject;
			if (gameObject == null) {
				Component component = (Component)obj;
				component.gameObject.components.Remove(component);
				Dispose(component);
				return;
			}
			foreach (Transform child in gameObject.transform.children.ToArray()) {
				DestroyNow(child.gameObject);
			}
			gameObject.transform.Attach(null);
			foreach (Component component in gameObject.components.ToArray()) {
				Dispose(component);
			}
			gameObject.destroyed = true;
			objects.Remove(gameObject);
		}

		/// <summary>
		/// No OnDisable is sent ahead of OnDestroy here, unlike Unity, which sends OnDisable first
		/// to a behaviour that is enabled when it is destroyed.
		/// </summary>
		static void Dispose(Component component) {
			component.destroyed = true;
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (!ReferenceEquals(behaviour, null)) {
				behaviours.Remove(behaviour);
				sleeping.Remove(behaviour);
				if (behaviour.awoken) {
					component.destroyed = false;
					Call(behaviour, "OnDestroy", null);
					component.destroyed = true;
				}
			}
		}
	}
}
