// The engine stand-in's own driver, NOT Unity API: the start program and the tests call it to run frames.
// It keeps the registry of live objects and sends the scripts' messages the way Unity's player loop does:
// each frame Start (for scripts not yet started), Update, due Invoke calls, coroutines, LateUpdate, the
// coroutines waiting for the end of the frame, then the deferred Destroy calls, then the level loads asked for.
// Scenes are code: the start program registers a builder per scene name (RegisterScene), and
// Application.LoadLevel/LoadLevelAdditiveAsync run it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public static class EngineLoop {
		// The frame time Step() uses when none is given.
		public static float deltaTime = 1f / 60f;
		// Where Debug writes, as a player writes its log file; null writes to the console.
		public static System.IO.TextWriter log;
		// Raised after a script gets OnEnable (it was added to an active object, enabled, or its object activated).
		public static event Action<MonoBehaviour> scriptEnabled;

		static readonly List<GameObject> s_gameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<Renderer> s_renderers = new List<Renderer>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<(Object target, double time)> s_destroys = new List<(Object, double)>();
		static readonly List<Invocation> s_invokes = new List<Invocation>();
		static bool s_inFrame, s_endOfFrame, s_coroutineFinished;
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly List<(string name, bool additive, AsyncOperation operation)> s_loads = new List<(string, bool, AsyncOperation)>();
		static List<Component> s_sceneAwakes;  // while a scene is built: its scripts, awoken once it is complete

		sealed class Invocation {
			public MonoBehaviour target;
			public string method;
			public double time;
			public float repeatRate;
		}

		public static void Step() { Step(deltaTime); }
		public static void Step(float delta) {
			Time.Advance(delta);
			s_inFrame = true;
			s_endOfFrame = false;
			// Start runs before a script's first Update; scripts made by a Start start in this frame too.
			for (int i = 0; i < s_behaviours.Count; i++) {
				var b = s_behaviours[i];
				if (b.m_enabledState && !b.m_started) {
					b.m_started = true;
					Messages.Call(b, b.m_messages.start, null);
				}
			}
			int count = s_behaviours.Count;
			for (int i = 0; i < count; i++) {
				var b = s_behaviours[i];
				if (b.m_enabledState && b.m_started && b.m_messages.update != null) Messages.Call(b, b.m_messages.update, null);
			}
			RunInvokes();
			RunCoroutines(false);
			for (int i = 0; i < count; i++) {
				var b = s_behaviours[i];
				if (b.m_enabledState && b.m_started && b.m_messages.lateUpdate != null) Messages.Call(b, b.m_messages.lateUpdate, null);
			}
			UpdateVisibility();
			s_endOfFrame = true;
			RunCoroutines(true);
			RunDestroys();
			RunLoads();
			s_gameObjects.RemoveAll(go => go.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
			s_renderers.RemoveAll(r => r.m_destroyed);
			s_coroutines.RemoveAll(c => c.m_done);
			s_inFrame = false;
		}

		public static void Run(int frames) {
			for (int i = 0; i < frames; i++) Step();
		}
		// Runs frames until the condition holds (checked before each frame); false if maxFrames ran out first.
		public static bool RunUntil(Func<bool> condition, int maxFrames) {
			for (int i = 0; i < maxFrames; i++) {
				if (condition()) return true;
				Step();
			}
			return condition();
		}

		// A tap at the screen position: the finger touches down in the next frame and lifts in the one after.
		public static void Tap(Vector2 position) {
			int frame = Time.frameCount + 1;
			Input.Feed(frame, new Touch { fingerId = 0, position = position, phase = TouchPhase.Began, tapCount = 1 });
			Input.Feed(frame + 1, new Touch { fingerId = 0, position = position, phase = TouchPhase.Ended, tapCount = 1 });
		}

		// A key pressed down in the next frame (the device's back button is Escape).
		public static void PressKey(KeyCode key) {
			Input.FeedKey(Time.frameCount + 1, key);
		}

		// Types the text on the open on-screen keyboard and presses its done key; false when none is open.
		public static bool Type(string text) { return TouchScreenKeyboard.Type(text); }

		public static void Quit() { SendToAll(b => b.m_messages.onApplicationQuit, null); }
		public static void Pause(bool paused) { SendToAll(b => b.m_messages.onApplicationPause, paused); }
		static void SendToAll(Func<MonoBehaviour, System.Reflection.MethodInfo> message, object arg) {
			foreach (var b in s_behaviours.ToArray())
				if (b.m_awoken && !b.m_dying && b.m_gameObject.activeInHierarchy) Messages.Call(b, message(b), arg);
		}

		// Destroys every object (OnDisable/OnDestroy run) and sets the clock back to zero.
		public static void Reset() {
			s_loads.Clear();
			scriptEnabled = null;
			foreach (var go in s_gameObjects.ToArray()) if ((object)go.transform.parent == null) go.DestroyNow();
			s_gameObjects.Clear();
			s_behaviours.Clear();
			s_renderers.Clear();
			s_coroutines.Clear();
			s_destroys.Clear();
			s_invokes.Clear();
			Time.Reset();
		}

		// Destroys the objects of the scene, all but those marked by DontDestroyOnLoad (for a level load); the
		// prefab placeholders are assets, not scene objects.
		internal static void DestroySceneObjects() {
			foreach (var go in s_gameObjects.ToArray())
				if ((object)go.transform.parent == null && !go.m_dontDestroyOnLoad && !go.m_asset) go.DestroyNow();
		}

		// --- scenes ---

		// The builder makes the scene's root objects (as the editor's scene file holds them); it runs on each load.
		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }
		public static bool HasScene(string name) { return s_scenes.ContainsKey(name); }

		// Marks a scene object as a placeholder for a part the editor made (see Placeholder): asked by GetComponent
		// or Transform.Find for a component or child it lacks, it gets a blank one.
		public static void MarkPlaceholder(GameObject part) { part.m_blank = true; }

		// A load asked for during a frame happens at its end; outside a frame, at once.
		internal static void RequestLoad(string name, bool additive, AsyncOperation operation) {
			s_loads.Add((name, additive, operation));
			if (!s_inFrame) RunLoads();
		}
		static void RunLoads() {
			while (s_loads.Count > 0) {
				var (name, additive, operation) = s_loads[0];
				s_loads.RemoveAt(0);
				if (!additive) DestroySceneObjects();
				BuildScene(name);
				if (operation != null) operation.SetDone();
			}
		}
		// Builds the scene with Awake held back, gives the null serialized references of its scripts blank
		// objects, then sends Awake/OnEnable to all its scripts, as a loaded scene gets them.
		static void BuildScene(string name) {
			var awakes = s_sceneAwakes = new List<Component>();
			int first = s_behaviours.Count;
			try {
				s_scenes[name]();
				foreach (var b in s_behaviours.GetRange(first, s_behaviours.Count - first).ToArray())
					if (!b.m_destroyed) Placeholder.FillReferences(b);
			} finally {
				s_sceneAwakes = null;
			}
			foreach (var c in awakes) Awaken(c);
		}

		internal static void Register(GameObject go) { s_gameObjects.Add(go); }
		internal static void Register(MonoBehaviour b) { s_behaviours.Add(b); }
		internal static void Register(Renderer r) { s_renderers.Add(r); }

		// The cameras see every renderer that is enabled on an active object (nothing is culled): when that
		// changes, the woken scripts of the renderer's object get OnBecameVisible or OnBecameInvisible, as the
		// cameras render the frame after LateUpdate.
		static void UpdateVisibility() {
			foreach (var r in s_renderers.ToArray()) {
				var go = r.m_gameObject;
				bool visible = !r.m_destroyed && r.enabled && go.activeInHierarchy;
				if (visible == r.m_visible) continue;
				r.m_visible = visible;
				foreach (var c in go.m_components.ToArray())
					if (c is MonoBehaviour b && b.m_awoken && !b.m_destroyed) Messages.Call(b, Messages.Find(b.GetType(), visible ? "OnBecameVisible" : "OnBecameInvisible", false, null), null);
			}
		}

		internal static IEnumerable<Object> FindObjects(Type type) {
			foreach (var go in s_gameObjects.ToArray()) {
				if (go.m_dying || !go.activeInHierarchy || go.isAsset) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (var c in go.m_components) if (type.IsInstanceOfType(c) && !c.m_dying) yield return c;
			}
		}

		// --- activity: Awake, OnEnable, OnDisable, OnDestroy ---

		// Brings a script's OnEnable/OnDisable state in line with its enabled flag and its GameObject's activity.
		internal static void Refresh(MonoBehaviour b) {
			var go = b.m_gameObject;
			if ((object)go == null) return;
			bool on = b.m_awoken && b.m_enabled && !b.m_dying && !go.m_dying && go.activeInHierarchy;
			if (on == b.m_enabledState) return;
			b.m_enabledState = on;
			Messages.Call(b, on ? b.m_messages.onEnable : b.m_messages.onDisable, null);
			if (on) scriptEnabled?.Invoke(b);
		}
		// Awake (once) and OnEnable for a component of an active GameObject.
		internal static void Awaken(Component c) {
			if (!(c is MonoBehaviour b) || b.m_dying || !b.m_gameObject.activeInHierarchy || b.m_gameObject.isAsset) return;
			if (s_sceneAwakes != null) {
				if (!s_sceneAwakes.Contains(b)) s_sceneAwakes.Add(b);
				return;
			}
			if (!b.m_awoken) {
				b.m_awoken = true;
				Messages.Call(b, b.m_messages.awake, null);
			}
			Refresh(b);
		}
		// The GameObject's activeInHierarchy changed: its scripts and those of its active children follow.
		// Deactivation stops their coroutines, as in Unity.
		internal static void Propagate(GameObject go, bool active) {
			foreach (var c in go.m_components.ToArray()) {
				if (go.activeInHierarchy != active) return;
				if (!(c is MonoBehaviour b)) continue;
				if (active) Awaken(b);
				else {
					Refresh(b);
					StopCoroutines(b, null);
				}
			}
			foreach (var child in go.transform.m_children.ToArray())
				if (child.gameObject.m_activeSelf) Propagate(child.gameObject, active);
		}
		// The last part of a script's teardown: OnDestroy (if it ever woke), its coroutines and invokes end.
		internal static void Shutdown(MonoBehaviour b) {
			if (b.m_awoken) Messages.Call(b, b.m_messages.onDestroy, null);
			StopCoroutines(b, null);
			s_invokes.RemoveAll(i => i.target == b);
		}

		internal static void ScheduleDestroy(Object target, float delay) {
			s_destroys.Add((target, delay > 0f ? Time.exactTime + delay : double.MinValue));
		}
		static void RunDestroys() {
			for (int i = 0; i < s_destroys.Count; i++) {
				var (target, time) = s_destroys[i];
				if (time > Time.exactTime) continue;
				s_destroys.RemoveAt(i--);
				target.DestroyNow();
			}
		}

		static void RunInvokes() {
			foreach (var call in s_invokes.ToArray()) {
				if (call.time > Time.exactTime || !s_invokes.Contains(call)) continue;
				if (call.repeatRate > 0f) call.time += call.repeatRate;
				else s_invokes.Remove(call);
				Messages.Call(call.target, Messages.Find(call.target.GetType(), call.method, false, null), null);
			}
		}
		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeatRate) {
			s_invokes.Add(new Invocation { target = target, method = method, time = Time.exactTime + time, repeatRate = repeatRate });
		}
		// Drops the target's pending Invoke calls, all of them or those of one method.
		internal static void CancelInvokes(MonoBehaviour target, string method) {
			s_invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
		}

		// --- coroutines ---
		// Yielding null, 0 or any other object waits one frame; WaitForSeconds waits game time;
		// WaitForEndOfFrame resumes at the end of this frame; an IEnumerator (a CustomYieldInstruction too)
		// runs nested until it ends; a Coroutine is waited for until it ends; an AsyncOperation or a WWW until isDone.

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (!owner.m_gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName };
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) {
			foreach (var co in s_coroutines)
				if (ReferenceEquals(co.m_owner, owner) && !co.m_done && (which == null || which(co))) co.m_done = true;
		}

		// Moves the coroutine on until it yields something to wait for, or ends. A nested routine that ends
		// without ever yielding costs its caller one frame, so a loop over such routines cannot hang a frame.
		static void Advance(Coroutine co) {
			IEnumerator fresh = null;
			while (!co.m_done) {
				if (co.m_stack.Count == 0) {
					co.m_done = true;
					s_coroutineFinished = true;
					return;
				}
				var top = co.m_stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					co.m_done = true;
					s_coroutineFinished = true;
					return;
				}
				if (co.m_done) return;
				if (!moved) {
					co.m_stack.Pop();
					if (top == fresh && co.m_stack.Count > 0) {
						Wait(co, null);
						return;
					}
					continue;
				}
				var yielded = top.Current;
				if (yielded is IEnumerator nested) {
					co.m_stack.Push(nested);
					fresh = nested;
					continue;
				}
				Wait(co, yielded);
				return;
			}
		}

		static void Wait(Coroutine co, object yielded) {
			co.m_wait = yielded;
			co.m_resumeFrame = Time.frameCount + 1;
			if (yielded is WaitForSeconds seconds) co.m_resumeTime = Time.exactTime + seconds.m_seconds;
			else if (yielded is WaitForEndOfFrame && s_inFrame && !s_endOfFrame) co.m_resumeFrame = Time.frameCount;
		}

		static bool IsReady(Coroutine co) {
			if (co.m_done || Time.frameCount < co.m_resumeFrame || (co.m_wait is WaitForEndOfFrame) != s_endOfFrame) return false;
			switch (co.m_wait) {
			case WaitForSeconds _: return Time.exactTime >= co.m_resumeTime;
			case Coroutine other: return other.m_done;
			case AsyncOperation operation: return operation.isDone;
			case WWW www: return www.isDone;
			default: return true;
			}
		}

		// One pass over the coroutines; then, while some ended, another pass for those that wait on a Coroutine,
		// so a caller resumes in the frame its callee ended.
		static void RunCoroutines(bool endOfFrame) {
			bool firstPass = true;
			do {
				s_coroutineFinished = false;
				for (int i = 0; i < s_coroutines.Count; i++) {
					var co = s_coroutines[i];
					if ((firstPass || co.m_wait is Coroutine) && IsReady(co)) Advance(co);
				}
				firstPass = false;
			} while (s_coroutineFinished && !endOfFrame);
		}
	}
}
