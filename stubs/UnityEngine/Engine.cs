// Stand-in for the Unity engine's player loop, with the calls its host (the example, the tests) makes:
// the frame, taps, registered scenes and a reset. Also the engine's Time, Debug, Application, Screen,
// Input, coroutines and scene loading, as the scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal const float Epsilon = 1e-4f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		static List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Touch[] tap = new Touch[0];
		internal static int frameCount;
		internal static AsyncOperation loading;

		/// <summary>
		/// The host registers how the scene of that name is built.
		/// </summary>
		public static void RegisterScene(string name, Action build) {
			scenes[name] = build;
		}

		/// <summary>
		/// A touch at that screen point, seen by the next frame only.
		/// </summary>
		public static void Tap(Vector2 point) {
			tap = new[] { new Touch { position = point, phase = TouchPhase.Began } };
		}

		public static void Run(float seconds) {
			for (int n = Mathf.RoundToInt(seconds / Time.deltaTime); n > 0; n--)
				Frame();
		}

		public static void Frame() {
			Time.time = frameCount++ * Time.deltaTime;
			Input.touches = tap;
			tap = new Touch[0];
			if (loading != null) Load();
			AwakePending();
			foreach (MonoBehaviour b in Behaviours().Where(b => b.awake && !b.started && b.enabled)) {
				b.started = true;
				Send(b, "Start", null);
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.enabled))
				Send(b, "Update", null);
			foreach (var due in invokes.Where(i => i.time <= Time.time + Epsilon).ToArray()) {
				invokes.Remove(due);
				Send(due.owner, due.method, null);
			}
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.Ready()) Step(c);
			coroutines.RemoveAll(c => c.done);
			foreach (Animation a in components.OfType<Animation>().ToArray())
				if (a && a.isPlaying) a.Advance();
		}

		/// <summary>
		/// Destroys every object, forgets scenes, waits, taps and time, and restores the defaults.
		/// </summary>
		public static void Reset() {
			foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToArray())
				Object.Destroy(g);
			pending.Clear();
			coroutines.Clear();
			invokes.Clear();
			scenes.Clear();
			tap = Input.touches = new Touch[0];
			loading = null;
			frameCount = 0;
			Time.time = 0;
			Application.platform = RuntimePlatform.WindowsEditor;
			Application.isEditor = false;
			Application.loadedLevelName = "";
			Screen.width = Screen.height = 0;
			EtceteraAndroid.Reset();
		}

		static MonoBehaviour[] Behaviours() {
			return components.OfType<MonoBehaviour>().ToArray();
		}

		static void AwakePending() {
			while (pending.Count > 0) {
				MonoBehaviour b = pending[0];
				pending.RemoveAt(0);
				if (!b) continue;
				b.awake = true;
				Send(b, "Awake", null);
				if (b && b.enabled) Send(b, "OnEnable", null);
			}
		}

		static void Load() {
			AsyncOperation operation = loading;
			loading = null;
			foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToArray())
				Object.Destroy(g);
			scenes[operation.level]();
			Application.loadedLevelName = operation.level;
			AwakePending();
			foreach (MonoBehaviour b in Behaviours())
				Send(b, "OnLevelWasLoaded", null);
			operation.progress = 1.0f;
			operation.isDone = true;
		}

		internal static void Added(Component c) {
			components.Add(c);
			if (c is MonoBehaviour) pending.Add((MonoBehaviour)c);
		}

		internal static void Destroy(Object o) {
			GameObject g = o as GameObject;
			if (g != null) {
				foreach (Transform child in g.transform.children.ToArray())
					Destroy(child.gameObject);
				foreach (Component c in g.components.ToArray())
					Destroy(c);
				g.transform.parent = null;
				objects.Remove(g);
			} else {
				Behaviour b = o as Behaviour;
				if (b != null && b.awake && b.enabled) Send(b, "OnDisable", null);
				((Component)o).gameObject.components.Remove((Component)o);
				components.Remove((Component)o);
			}
			o.destroyed = true;
		}

		/// <summary>
		/// Calls the named method, public or not, of a live MonoBehaviour; one returning IEnumerator is
		/// started as its coroutine. An exception is written out as a line, as the engine does.
		/// </summary>
		internal static Coroutine Send(Component target, string methodName, object value) {
			MonoBehaviour b = target as MonoBehaviour;
			if (!b) return null;
			MethodInfo method = null;
			for (Type t = b.GetType(); method == null && t != null; t = t.BaseType)
				method = t.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (method == null) return null;
			try {
				object result = method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value });
				return result is IEnumerator ? StartCoroutine(b, (IEnumerator)result) : null;
			} catch (TargetInvocationException e) {
				Fail(e.InnerException);
				return null;
			}
		}

		static void Fail(Exception e) {
			Debug.Log(e.GetType().Name + ": " + e.Message);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Step(Coroutine c) {
			try {
				c.done = !c.routine.MoveNext();
			} catch (Exception e) {
				Fail(e);
				c.done = true;
			}
			c.frame = frameCount;
			c.wait = c.done ? null : c.routine.Current;
			WaitForSeconds seconds = c.wait as WaitForSeconds;
			if (seconds != null) c.resumeAt = Time.time + seconds.seconds;
		}

		internal static void StopCoroutines(MonoBehaviour owner) {
			foreach (Coroutine c in coroutines.Where(c => c.owner == owner))
				c.done = true;
		}

		internal static void Invoke(MonoBehaviour owner, string methodName, float time) {
			invokes.Add((owner, methodName, Time.time + time));
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float resumeAt;
		internal int frame;
		internal bool done;

		/// <summary>
		/// null waits a frame, WaitForSeconds until its time, a Coroutine until it ends; a destroyed
		/// owner's coroutine stops.
		/// </summary>
		internal bool Ready() {
			if (!owner) {
				done = true;
				return false;
			}
			if (wait is WaitForSeconds) return Time.time + Engine.Epsilon >= resumeAt;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			return Engine.frameCount > frame;
		}
	}

	public sealed class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Time {
		/// <summary>
		/// A settable field the host's frames write, unlike Unity, where Time.time is read-only.
		/// </summary>
		public static float time;
		/// <summary>
		/// A fixed step of one thirtieth of a second, unlike Unity, which measures deltaTime each
		/// frame; Run's frame counts depend on it.
		/// </summary>
		public static readonly float deltaTime = 1.0f / 30;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }

	public static class Application {
		/// <summary>
		/// Plain fields the host sets to pose as a device, unlike Unity, where platform and
		/// isEditor are read-only.
		/// </summary>
		public static RuntimePlatform platform;
		public static bool isEditor;
		public static string loadedLevelName = "";

		/// <summary>
		/// The scene is swapped on a following frame.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string levelName) {
			return Engine.loading = new AsyncOperation { level = levelName };
		}
	}

	public class AsyncOperation {
		internal string level;
		public float progress;
		public bool isDone;
	}

	public static class Screen {
		/// <summary>
		/// Plain fields set by the host, unlike Unity, where Screen.width and height are read-only
		/// and give the real display size.
		/// </summary>
		public static int width, height;
	}

	public enum TouchPhase { Began }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		/// <summary>
		/// Settable so the engine can hand each frame its touches, unlike Unity's read-only
		/// Input.touches.
		/// </summary>
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
	}
}
